namespace rallaLio.Pages
{
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Controls;
    using System;
    using System.Threading.Tasks;
    using DependencyUpdater.Models;
    using rallaLio.Models;
    using rallaLio.Services;

    public sealed partial class SettingPageView
    {
        private static readonly string[] Languages = { "", "en-US", "ru-RU" };

        /// <summary>
        /// Created on first read when no settings are loaded, so Settings is never null.
        /// </summary>
        private static AppSettingModel Settings => ApplicationService.AppSettingModel ??= new AppSettingModel();

        /// <summary>
        /// Shows the settings as they are
        /// </summary>
        private void LoadSettings()
        {
            cmbTheme.ItemsSource = Enum.GetValues<ElementTheme>();
            cmbTheme.SelectedItem = Settings.Theme;
            cmbLanguage.ItemsSource = Languages;
            // With no stored language, the first entry of Languages is selected.
            cmbLanguage.SelectedItem = Settings.Language ?? "";
            tglVideoAutoPosition.IsOn = Settings.VideoAutoPosition;
            tglAutoPlay.IsOn = Settings.IsAutoPlay;
            tglBrightData.IsOn = DataStore.HasActiveSession(DataStore.CurrentSession);
        }

        private void cmbTheme_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips the theme already kept, so selecting it again from LoadSettings does not raise
            // the theme event twice.
            if (cmbTheme.SelectedItem is not ElementTheme theme || theme == Settings.Theme) return;

            ChangeTheme(theme);
        }

        /// <summary>
        /// Keeps the theme and shows it
        /// </summary>
        public static void ChangeTheme(ElementTheme theme)
        {
            Settings.Theme = theme;
            // The sender is null because the method is static.
            SettingThemeChanged?.Invoke(null, theme);
        }

        private void cmbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbLanguage.SelectedItem is not string language) return;

            Settings.Language = language;
            // The override is kept and applied at once; it affects resources loaded from now on.
            Microsoft.Windows.Globalization.ApplicationLanguages.PrimaryLanguageOverride = language;
        }

        private void tglVideoAutoPosition_Toggled(object sender, RoutedEventArgs e)
        {
            Settings.VideoAutoPosition = tglVideoAutoPosition.IsOn;
            SettingVideoAutoPositionChanged?.Invoke(this, tglVideoAutoPosition.IsOn);
        }

        private void tglAutoPlay_Toggled(object sender, RoutedEventArgs e) => Settings.IsAutoPlay = tglAutoPlay.IsOn;

        /// <summary>
        /// Keeps the start page chosen
        /// </summary>
        private void OpenTab(string tag) => Settings.StartPage = tag;

        /// <summary>
        /// Setting1 saves the settings now; Setting2 puts the defaults back
        /// </summary>
        private async Task ApplySetting(string tag)
        {
            if (tag == "Setting2")
            {
                // Defaults for everything but Resolution, which is carried over.
                ApplicationService.AppSettingModel = new AppSettingModel { Resolution = Settings.Resolution };
                LoadSettings();
                // Raised so the open views take on the default theme.
                ChangeTheme(Settings.Theme);
            }

            // Both tags save, Setting2 after putting the defaults back.
            await new StorageHelper().Save(ApplicationService.AppSettingKey, Settings);
        }

        /// <summary>
        /// Shows the new version, if there is one
        /// </summary>
        private void ShowUpdate(NewVersionModel newVersion)
        {
            // Counts as newer only when the version parses and is above AppVersion; e.g. "2.1.0"
            // against 2.0.5 shows the update, while null or "abc" shows "Up to date".
            bool newer = Version.TryParse(newVersion?.VERSION, out Version version) && version > AppVersion;
            txtUpdateStatus.Text = newer ? newVersion.TITLE : "Up to date";
            txtUpdateMessage.Text = newer ? newVersion.DESCRIBE : string.Empty;
            grdUpdate.Visibility = newer ? Visibility.Visible : Visibility.Collapsed;
        }

        private void LoadOtherApps(OthersAppModel[] apps) => lstDownloadApps.ItemsSource = apps;
    }
}
