using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Input;
using rallaLio;
using rallaLio.Enums;
using rallaLio.Extensions;
using rallaLio.Services;
using Windows.System;

namespace dorvaTor {
    public sealed partial class MainWindow {

        /// <summary>
        /// The main window's keys, for the views that keep the keyboard (a web view): space plays or pauses the player
        /// </summary>
        public static void Window_KeyDown(object sender, KeyRoutedEventArgs e) {
            if (e.Key == VirtualKey.Space && App.MainWindow is MainWindow window)
                window.CurrentControllerPage?.ExecuteMediaPlayerActions(MediaActions.PlayPause);
        }

        public static void Log(string message) {
            ApplicationService.log.LogError(message);
        }
    }
}
