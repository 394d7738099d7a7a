using System;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using rallaLio.Enums;

namespace rallaLio
{
    public sealed partial class VideoPlayerWindow
    {
        int titleBarState;

        /// <summary>
        /// Closing: the window stops moving, its chat closes, its page stops playing, and the session forgets it
        /// </summary>
        void OnAppWindowClosing(AppWindow sender, AppWindowClosingEventArgs args)
        {
            _windowMoveHelper?.Stop();
            appContext.ChatWindow?.Close();
            appContext.ChatWindow = null;
            (CurrentPage as IDisposable)?.Dispose();
            appContext.VideoWindow = null;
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
            bool fullScreen = appContext.WindowState != PlayerWindowState.FullScreen;
            _windowHelper.FullScreen(fullScreen);
            appContext.WindowState = fullScreen ? PlayerWindowState.FullScreen : PlayerWindowState.Normal;
        }

        void ToggleCompactOverlay()
        {
            bool compact = appContext.WindowState != PlayerWindowState.CompactOverlay;
            _windowHelper.appWindow.SetPresenter(compact ? AppWindowPresenterKind.CompactOverlay : AppWindowPresenterKind.Default);
            appContext.WindowState = compact ? PlayerWindowState.CompactOverlay : PlayerWindowState.Normal;
        }

        /// <summary>
        /// Opens the live chat of the item's channel in its own window
        /// </summary>
        void ChangeServiceChat(ServicesEnum service)
        {
            string chatUrl = service switch
            {
                ServicesEnum.YOUTUBE => "https://www.youtube.com/live_chat?is_popout=1&v=" + appContext.ID,
                ServicesEnum.TWITCH => "https://www.twitch.tv/popout/" + ChannelInfoData.UserLogin + "/chat",
                _ => null
            };
            if (chatUrl is null) return;

            appContext.ChatWindow?.Close();
            appContext.ChatWindow = new uplayer.ƍǈ(chatUrl);
            appContext.ChatWindow.Activate();
        }
    }
}
