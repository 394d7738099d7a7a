using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;

namespace Authenticate.Dialogs
{
    /// <summary>
    /// Shows a modal WinUI dialog with an indeterminate progress bar while authentication with a
    /// named service runs, and waits until the user dismisses it with the Complete button.
    /// </summary>
    public sealed class AuthenticateDialog
    {
        // UI Objects:
        private ContentDialog _authenticateDialog;
        private ContentDialogResult _authenticateDialogResult;

        public string OauthResult;

        /// <summary>
        /// The page supplies the XamlRoot that anchors the dialog, and the theme is applied to the
        /// dialog.
        /// </summary>
        private readonly Page _page;
        private readonly ElementTheme _theme;

        public AuthenticateDialog(Page page, ElementTheme theme)
        {
            _page = page;
            _theme = theme;
        }

        /// <summary>
        /// A new dialog is built on every call, so each call gets a fresh title and content.
        /// </summary>
        public async Task<ContentDialogResult> AuthenticateAsync(string serviceName)
        {
            _authenticateDialogResult = ContentDialogResult.None;

            #region ui

            var stackPanel = new StackPanel();

            // authenticate.
            var authenticateText = new TextBlock()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(12, 6, 12, 0),
                Text = "Authenticating...",
                IsTextSelectionEnabled = true,
            };

            // Indicates that something is happening.
            var progressBar =
                new ProgressBar()
                {
                    IsIndeterminate = true,
                    ShowError = false,
                    ShowPaused = false,
                };

            // The progress bar goes in first so it sits above the status text.
            stackPanel.Children.Add(progressBar);

            stackPanel.Children.Add(authenticateText);

            // XamlRoot must be set before ShowAsync, or WinUI cannot place the dialog.
            _authenticateDialog = new ContentDialog()
            {
                XamlRoot = _page.XamlRoot,
                Title = "Authenticate " + serviceName,
                Content = stackPanel,
                CloseButtonText = "Complete",
                RequestedTheme = _theme,
                Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style,
                Margin = new Thickness(12),
            };

            #endregion

            // This completes only when the dialog closes, and WinUI allows one open ContentDialog
            // per thread.
            await _authenticateDialog.ShowAsync();

            return _authenticateDialogResult;
        }
    }
}
