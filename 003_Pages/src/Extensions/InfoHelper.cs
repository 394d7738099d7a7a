/*
 * Shows modal dialogs with fixed text on the main window, each with a single OK button.
 */
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;
using uPlay_r;

namespace rallaLio.Extensions
{
    /// <summary>
    /// The messages of the home page's tabs
    /// </summary>
    public static class InfoHelper
    {
        public static Task ShowWhatsNewAsync()
        {
            return ShowAsync("What's new", "dorvaTor Player " + ReleaseInfo.ReleaseText);
        }

        public static Task ShowErrorAsync()
        {
            return ShowAsync("Error", "The page could not be opened.");
        }

        private static async Task ShowAsync(String title, String text)
        {
            // XamlRoot must be the main window's root, or ShowAsync throws. WinUI also allows only
            // one ContentDialog open at a time, so a second dialog shown while one is open fails.
            var dialog = new ContentDialog
            {
                XamlRoot = App.MainWindow.Content.XamlRoot,
                Title = title,
                Content = text,
                CloseButtonText = "OK"
            };

            await dialog.ShowAsync();
        }
    }
}
