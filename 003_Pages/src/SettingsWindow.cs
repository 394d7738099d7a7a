using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Models;
using rallaLio.Pages;

namespace rallaLio
{
    /// <summary>
    /// The window of the settings page, opened from a video window; one at a time
    /// </summary>
    public sealed class SettingsWindow : Window
    {
        public static SettingsWindow Current { get; private set; }

        private readonly Frame _frame = new Frame();

        private SettingsWindow(AppSettingModel settings)
        {
            Title = "Settings";
            Content = _frame;
            _frame.Navigate(typeof(SettingPageView), settings);
            // Clearing Current on close means it never names a closed window.
            Closed += (sender, args) => Current = null;
        }

        public static void Create(AppSettingModel settings)
        {
            // Whatever Current held is replaced; the window is not activated here, so the caller
            // shows it.
            Current = new SettingsWindow(settings);
        }

        /// <summary>
        /// Shows the settings again, for the video window's session
        /// </summary>
        public void Reload(Logic.VideoLogic session)
        {
            _frame.Navigate(typeof(SettingPageView), session);
        }
    }
}
