/*
 * Hosts FavoritePage in a small window that cannot be resized, minimised or maximised, and reports
 * the page's outcome through the TaskCompletionSource owned by FavoriteDialog. The page gets this
 * window and calls OnSave, OnCancel or HandleShowFolders. A save completes the task with Primary
 * and the favourite. A cancel completes it with Secondary and null, unless a save came first.
 * Closing the window cancels the task, which the dialog turns into None.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Interfaces.Controls;
using rallaLio.Models;
using rallaLio.uPages;

namespace rallaLio.Views.Dialogs
{
    public sealed partial class FavoriteWindow : Window, uDepotControl
    {
        /// <summary>
        /// This task is shared with FavoriteDialog, which awaits it and closes this window once it
        /// finishes.
        /// </summary>
        private readonly TaskCompletionSource<object> _completion;
        private readonly FavoriteModel _favorite;
        private readonly string _path;
        private WindowExt _windowHelper;
        /// <summary>
        /// Holds the outcome already reported, so that OnCancel can tell whether a save has
        /// happened.
        /// </summary>
        private KeyValuePair<ContentDialogResult, FavoriteModel> _dialogResult;
        private Frame _frameDialog;
        private CancellationTokenSource _cancellationTokenSource;

        private WindowExt WindowHelper
        {
            get => _windowHelper;
            set => _windowHelper = value;
        }

        private KeyValuePair<ContentDialogResult, FavoriteModel> DialogResult
        {
            get => _dialogResult;
            set => _dialogResult = value;
        }

        private Frame FrameDialog
        {
            get => _frameDialog;
            set => _frameDialog = value;
        }

        /// <summary>
        /// This property can only be set, and it applies the theme to the root grid rather than the
        /// whole window.
        /// </summary>
        private ElementTheme ChangeWindowTheme
        {
            set => RootGrid.RequestedTheme = value;
        }

        public FavoriteWindow(TaskCompletionSource<object> completion, FavoriteModel favorite, string path)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            InitializeComponent();

            _completion = completion;
            WindowHelper = new WindowExt(this);
            _favorite = favorite;
            _path = path;

            WindowHelper.RemoveMinimizeButton();
            WindowHelper.Title("rallaLio / Select File");
            WindowHelper.SetIsResizable(false);
            WindowHelper.RemoveMaximizeButton();
            // 183 by 208 is the compact size, and HandleShowFolders returns to it when the folders
            // are hidden.
            WindowHelper.SetWindowSize(new Windows.Graphics.SizeInt32(183, 208), true);
            WindowHelper.CenterOnScreen();
            Windows.Foundation.Point position = WindowHelper.GetWindowPosition();
            WindowHelper.SetWindowPosition(position);

            AppWindowTitleBar titleBar = WindowHelper.appWindow.TitleBar;
            // The page content is drawn under the title bar, and transparent caption buttons let
            // it show through.
            titleBar.ExtendsContentIntoTitleBar = true;
            WindowHelper.appWindow.TitleBar.IconShowOptions = IconShowOptions.HideIconAndSystemMenu;
            titleBar.ButtonBackgroundColor = Colors.Transparent;
            titleBar.ButtonInactiveBackgroundColor = Colors.Transparent;

            // The page is given this window so it can call the save, cancel and resize methods.
            FrameDialog = new Frame { Content = new FavoritePage(favorite, path, this) };
            ContentBorder.Child = FrameDialog;

            // Removing the handler before adding it makes sure it is attached only once.
            Closed -= OnWindowClosed;
            Closed += OnWindowClosed;
        }

        private void OnWindowClosed(object sender, WindowEventArgs args)
        {
            _cancellationTokenSource.Cancel();
            // TrySetCanceled is used because a save or cancel may already have completed the task.
            // In that case nothing changes and the dialog keeps that earlier result.
            _completion.TrySetCanceled();
        }

        private void NavigateBack()
        {
            FrameDialog.GoBack();
            // Clearing the back stack after going back leaves no page to return to.
            FrameDialog.BackStack.Clear();
        }

        public void HandleShowFolders(bool showFolders)
        {
            // the favourite's page shows its folders below its fields: the window grows to show them
            WindowHelper.SetWindowSize(new Windows.Graphics.SizeInt32(183, showFolders ? 420 : 208), true);
        }

        public void OnSave(FavoriteModel favorite)
        {
            DialogResult = new KeyValuePair<ContentDialogResult, FavoriteModel>(ContentDialogResult.Primary, favorite);
            _completion.SetResult(DialogResult);
        }

        public void OnCancel()
        {
            // A cancel that follows a save is ignored. For example, OnSave sets Primary, so a
            // later OnCancel neither replaces the saved favourite nor completes the task a second
            // time.
            if (DialogResult.Key != ContentDialogResult.Primary)
            {
                DialogResult = new KeyValuePair<ContentDialogResult, FavoriteModel>(ContentDialogResult.Secondary, null);
                _completion.SetResult(DialogResult);
            }
        }
    }
}
