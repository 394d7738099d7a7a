using System;
using System.Threading.Tasks;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using rallaLio.Enums;
using rallaLio.Pages;

namespace rallaLio
{
    public sealed partial class VideoPlayerWindow
    {
        /// <summary>
        /// Read and written through GetTitleBarState and SetTitleBarState below.
        /// </summary>
        int titleBarState;

        /// <summary>
        /// The user closes the window: the session forgets it
        /// </summary>
        void OnAppWindowClosing(AppWindow sender, AppWindowClosingEventArgs args)
        {
            // Drops the session's reference so it no longer points at a closing window.
            appContext.VideoWindow = null;
        }

        /// <summary>
        /// Opens the window on the page that plays the item, with the item's channel, moving as the settings say
        /// </summary>
        public async Task ShowAsync(Page page)
        {
            ShowPage(page);
            // Subscribed here and removed in OnWindowClosed. The static event would otherwise keep
            // calling into a closed window.
            SettingPageView.SettingVideoAutoPositionChanged += OnSettingVideoAutoPosition;
            Closed += OnWindowClosed;
            Activate();
            // Applies the setting as it stands now. The handler only covers later changes.
            OnVideoAutoPosition(appContext.IsAutoPositionEnabled);
            await UpdateChannelInfo(appContext.METADATA.ID, appContext.METADATA.VideoItemChannel.Service);
        }

        /// <summary>
        /// Plays another page in the window, the one before stops
        /// </summary>
        public void ShowPage(Page page)
        {
            (CurrentPage as IDisposable)?.Dispose();
            CurrentPage = page;
            ContentFrame.Content = page;
        }

        void OnSettingVideoAutoPosition(object source, bool value)
        {
            appContext.IsAutoPositionEnabled = value;
            OnVideoAutoPosition(value);
        }

        /// <summary>
        /// Closed, by the user or with its player window: the window stops moving, its chat closes, its page stops playing
        /// </summary>
        void OnWindowClosed(object sender, WindowEventArgs args)
        {
            // Unsubscribes first, so a setting change during teardown cannot restart the move
            // helper.
            SettingPageView.SettingVideoAutoPositionChanged -= OnSettingVideoAutoPosition;
            _windowMoveHelper?.Stop();
            // The chat window is tied to this player, so it closes with it.
            appContext.ChatWindow?.Close();
            appContext.ChatWindow = null;
            (CurrentPage as IDisposable)?.Dispose();
            CurrentPage = null;
        }

        int GetTitleBarState() => titleBarState;

        void SetTitleBarState(int state) => titleBarState = state;

        void HideMenu() => AppMenu.Flyout?.Hide();

        void HideFlyouts()
        {
            foreach (var popup in VisualTreeHelper.GetOpenPopupsForXamlRoot(Content.XamlRoot))
                popup.IsOpen = false;
        }

        public void OnFullScreen()
        {
            // Toggles the state. Leaving full screen always returns to Normal, not to an earlier
            // compact overlay.
            bool fullScreen = appContext.WindowState != PlayerWindowState.FullScreen;
            _windowHelper.FullScreen(fullScreen);
            appContext.WindowState = fullScreen ? PlayerWindowState.FullScreen : PlayerWindowState.Normal;
        }

        void ToggleCompactOverlay()
        {
            // Leaving compact overlay always returns to Normal and the default presenter.
            bool compact = appContext.WindowState != PlayerWindowState.CompactOverlay;
            _windowHelper.appWindow.SetPresenter(compact ? AppWindowPresenterKind.CompactOverlay : AppWindowPresenterKind.Default);
            appContext.WindowState = compact ? PlayerWindowState.CompactOverlay : PlayerWindowState.Normal;
        }

        /// <summary>
        /// Opens the live chat of the item's channel in its own window
        /// </summary>
        void ChangeServiceChat(ServicesEnum service)
        {
            string chatUrl = ChatUrl(service);
            // Services with no popout chat give null, so nothing opens and any current chat window
            // stays.
            if (chatUrl is null) return;

            // Only one chat window exists at a time. The old one closes before the new one takes
            // its place.
            appContext.ChatWindow?.Close();
            appContext.ChatWindow = new uplayer.ChatWindow(chatUrl);
            appContext.ChatWindow.Activate();
        }

        /// <summary>
        /// The address of the live chat of the item's channel
        /// </summary>
        string ChatUrl(ServicesEnum service) => service switch
        {
            ServicesEnum.YOUTUBE => "https://www.youtube.com/live_chat?is_popout=1&v=" + appContext.ID,
            ServicesEnum.TWITCH => "https://www.twitch.tv/popout/" + ChannelInfoData?.UserLogin + "/chat",
            _ => null
        };
    }
}
