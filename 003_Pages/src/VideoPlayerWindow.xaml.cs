/*
 * Hosts video playback in a window with a custom title bar. The constructor sizes, centers and
 * styles the window through a window helper. Click handlers then route buttons, menu items and
 * hyperlinks by their Tag string to settings, navigation, zoom, chat, sizing, compact overlay and
 * favorite actions. UpdateChannelInfo picks a service controller, fetches channel info and keeps
 * both in fields that OnChannelButtonClick later uses for follow, rating and comment actions.
 * Title bar drag rectangles are recomputed after load, resize, visibility changes and channel
 * updates, because the visible controls change how much free space the bar has.
 */
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Graphics;
using rallaLio.Pages;
using rallaLio.Utils;
using rallaLio.Views;

using rallaLio.Interfaces;
using rallaLio.Models;
using rallaLio.Services;
using Authenticate.Interfaces;
using Authenticate.Controllers;
using Authenticate.Models;
using rallaLio.Enums;
using rallaLio.Extensions;
using Windows.System.Display;

using Windows.UI;

namespace rallaLio
{
    public sealed partial class VideoPlayerWindow : Window, uplayer.src.Interfaces.IVideoPlayerHost
    {
        /// <summary>
        /// Shared playback state read across the handlers: window state, streaming flag, current
        /// item metadata, the shell used for navigation and dialogs, and the saved-favorite flag.
        /// </summary>
        readonly Logic.VideoLogic appContext;
        ShortcutsHelper shortcutsHelper;
        /// <summary>
        /// Computed once in the constructor, then used both as the minimum window size and as the
        /// base size for the double-size toggle.
        /// </summary>
        SizeInt32 DefaultWindowSize;
        /// <summary>
        /// When this holds a PlayerPageView, zoom changes are followed by a call to its
        /// UpdateVideoLayout.
        /// </summary>
        Page CurrentPage;
        FileEnum Type;
        WindowExt _windowHelper;
        WindowMoveHelper _windowMoveHelper;
        /// <summary>
        /// The entry returned by the favorite dialog, kept so the same object can be removed from
        /// FavoriteCollection on the next toggle.
        /// </summary>
        FavoriteModel FavoriteSaved;
        /// <summary>
        /// Null when no token is available or the lookup returned nothing; OnChannelButtonClick
        /// does nothing while it is null.
        /// </summary>
        public ChannelInfoModel ChannelInfoData;
        /// <summary>
        /// Controller for the service that ChannelInfoData was loaded from; reset to null before
        /// each reload.
        /// </summary>
        IController ServiceController;
        public DispatcherTimer AutoHideControl;
        /// <summary>
        /// isDoubleSize records whether the window is currently at twice DefaultWindowSize;
        /// isChatPanelShown is set by both the chat toggle and the comments action.
        /// </summary>
        bool IsPanelHidden, isChatPanelShown = false, isDoubleSize = false;
        DisplayRequest _displayRequest;
        /// <summary>
        /// Re-entrancy guard for ToggleFavoriteAsync; each return path of that method clears it
        /// again.
        /// </summary>
        bool _requestedActive;
        byte test = 0x00;
        IntPtr mHandle;
        public VideoPlayerWindow(Logic.VideoLogic context)
        {
            InitializeComponent();
            appContext = context;
            _windowHelper = new WindowExt(this);
            _windowMoveHelper = new WindowMoveHelper(_windowHelper, DispatcherQueue.GetForCurrentThread());

            // Video sources scale the base size by the helper's height scale, so a scale of 1.5
            // gives 1920x1080; other source kinds keep a fixed 1280x720.
            if (appContext.METADATA.VideoItemChannel.Kind == SourceKindEnum.Video)
            {
                var scale = _windowHelper.GetScaleAdjustmentHeight();
                DefaultWindowSize = new((int)(1280 * scale), (int)(720 * scale));
            }
            else
            {
                DefaultWindowSize = new(1280, 720);
            }

            // The size is applied before the minimum size and before the centered position is
            // requested, so the window cannot be shrunk below its default and is positioned after
            // the resize.
            _windowHelper.SetWindowSize(DefaultWindowSize, false);
            _windowHelper.SetIsHidden(false);
            _windowHelper.SetMinSize(DefaultWindowSize);
            _windowHelper.SetWindowPosition(_windowHelper.GetCenteredPosition());

            _windowHelper.Title("DorvaTor Player V" + (uPlay_r.ReleaseInfo.ReleaseText ?? ""));

            _windowHelper.SetIcon();
            _windowHelper.Opacity(100);
            // Removing the handler before adding it keeps Closing from being subscribed twice on
            // the same AppWindow; removing a handler that is not attached has no effect.
            _windowHelper.appWindow.Closing -= OnAppWindowClosing;
            _windowHelper.appWindow.Closing += OnAppWindowClosing;

            // With content extended into the title bar, the XAML AppTitleBar acts as the title bar
            // and the caption buttons get transparent backgrounds; without customization support
            // the custom bar is collapsed instead.
            if (AppWindowTitleBar.IsCustomizationSupported())
            {
                var titleBar = _windowHelper.appWindow.TitleBar;
                titleBar.ExtendsContentIntoTitleBar = true;
                titleBar.IconShowOptions = IconShowOptions.HideIconAndSystemMenu;
                titleBar.ButtonBackgroundColor = Colors.Transparent;
                titleBar.ButtonInactiveBackgroundColor = Colors.Transparent;
                titleBar.ButtonForegroundColor = Colors.White;
                titleBar.ButtonHoverForegroundColor = Colors.White;
                titleBar.ButtonHoverBackgroundColor = Colors.Gray;
            }
            else
            {
                AppTitleBar.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shared click handler. The sender type decides where Tag and IsEnabled come from:
        /// hyperlinks leave isEnabled false, so the chat toggle does nothing for them, and button
        /// is set only for AppBarButton senders.
        /// </summary>
        private async void OnButtonClick(object sender, RoutedEventArgs e)
        {
            AppBarButton button = null;
            bool isEnabled = false;
            // Captured before the switch so that the minimize and size actions can call
            // OnFullScreen first.
            bool isFullScreen = appContext.WindowState == PlayerWindowState.FullScreen;
            string tag = null;

            if (sender is AppBarButton appBarButton)
            {
                button = appBarButton;
                tag = (string)button.Tag;
                isEnabled = button.IsEnabled;
            }
            else if (sender is MenuFlyoutItem menuItem)
            {
                tag = (string)menuItem.Tag;
                isEnabled = menuItem.IsEnabled;
            }
            else if (sender is HyperlinkButton hyperlink)
            {
                tag = (string)hyperlink.Tag;
            }
            if (tag is null) return;

            switch (tag)
            {
                case "Tag17020":
                    // Shows the channel panel when channel info is loaded; otherwise asks the main
                    // page to open the login page for the item's service.
                    if (ChannelInfoData is not null)
                        ChannelInfoControl.Show();
                    else
                        ApplicationService.MainPageControl?.handleLoginPage(appContext.METADATA.VideoItemChannel.Service);
                    break;
                case "Tag16941":
                    // The settings window is created once; if it already exists, it is reloaded
                    // with the current context before it is activated.
                    if (SettingsWindow.Current is null)
                    {
                        SettingsWindow.Create(ApplicationService.AppSettingModel);
                        SettingsWindow.Current.Activate();
                    }
                    else
                    {
                        SettingsWindow.Current.Reload(appContext);
                        SettingsWindow.Current.Activate();
                    }
                    HideMenu();
                    break;
                case "Tag16934":
                    // Favorites cannot be toggled while streaming, except for the Local service.
                    if (appContext.IsStreaming && appContext.METADATA.VideoItemChannel.Service != ServicesEnum.Local) return;
                    await ToggleFavoriteAsync();
                    break;
                case "Tag18058":
                case "Tag18318":
                case "Tag17355":
                case "Tag17396":
                case "Tag17286":
                case "Tag17311":
                case "Tag17300":
                case "Tag17218":
                case "Tag17257":
                case "Tag16769":
                case "Tag16792":
                case "Tag16787":
                case "Tag16802":
                    // These tags are passed unchanged to the navigator as route keys, and nothing
                    // happens without a shell.
                    if (appContext.Shell is null) return;
                    await appContext.Shell.Navigator.NavigateAsync(tag);
                    break;
                case "Tag16904":
                    // SpeedSliderTransform rotates between 0 and 180 degrees to match the
                    // ShowControls state. The label changes only when the sender was an
                    // AppBarButton.
                    appContext.ShowControls = !appContext.ShowControls;
                    var showControls = appContext.ShowControls;
                    var controlsLabel = showControls ? "Str21253" : "Str21326";
                    SpeedSliderTransform.Angle = showControls ? 0 : 180;
                    if (button is null) return;
                    button.Label = StringResourceUtility.GetString(controlsLabel);
                    break;
                case "Tag16666":
                    ResetZoom();
                    break;
                case "Tag17243":
                    // The chat page is created the first time the panel is shown and reused after
                    // that. It is created again if Child holds something else, such as the comment
                    // thread. Vertical manipulation is enabled only while the panel is visible.
                    if (!isEnabled) return;
                    isChatPanelShown = !isChatPanelShown;
                    if (isChatPanelShown && ChatBorderChan.Child is not uplayer.ChatPage)
                        ChatBorderChan.Child = new uplayer.ChatPage(ChatUrl(appContext.METADATA.VideoItemChannel.Service), null);
                    ChatBorderChan.Visibility = isChatPanelShown ? Visibility.Visible : Visibility.Collapsed;
                    ChatBorderChan.ManipulationMode = isChatPanelShown ? ManipulationModes.TranslateY : ManipulationModes.None;
                    var chatLabel = isChatPanelShown ? "Str20585" : "Str21282";
                    AppChatButton.Label = StringResourceUtility.GetString(chatLabel);
                    break;
                case "Tag17232":
                    // Calls OnFullScreen before minimizing when the window is in full screen. The
                    // cast yields null for a non-overlapped presenter, in which case Minimize is
                    // not called.
                    if (isFullScreen) OnFullScreen();
                    (_windowHelper.appWindow.Presenter as OverlappedPresenter)?.Minimize();
                    break;
                case "Tag16900":
                    // In full screen this action only calls OnFullScreen and leaves isDoubleSize
                    // unchanged. Otherwise it alternates between the default size and exactly
                    // twice that size, for example 1280x720 and 2560x1440.
                    if (isFullScreen)
                    {
                        OnFullScreen();
                        break;
                    }
                    isDoubleSize = !isDoubleSize;
                    if (isDoubleSize)
                        _windowHelper.SetWindowSize(new SizeInt32(DefaultWindowSize.Width * 2, DefaultWindowSize.Height * 2), false);
                    else
                        _windowHelper.SetWindowSize(DefaultWindowSize, false);
                    break;
                case "Tag20333":
                    var currentService = appContext.METADATA.VideoItemChannel.Service;
                    ApplicationService.MainPageControl?.handleLoginPage(currentService);
                    break;
                case "Tag17249":
                    ToggleCompactOverlay();
                    break;
            }
        }

        /// <summary>
        /// Reads Tag from any Control and reads isChecked only from a ToggleButton, where a null
        /// IsChecked counts as false. Every action needs loaded ChannelInfoData.
        /// </summary>
        private async void OnChannelButtonClick(object sender, RoutedEventArgs e)
        {
            bool isChecked = false;
            string tag = null;
            if (sender is Control control)
            {
                tag = control.Tag as string;
                if (sender is ToggleButton toggle)
                    isChecked = toggle.IsChecked.GetValueOrDefault();
            }
            if (tag is null || ChannelInfoData is null) return;

            // ServiceType is stored as an int by UpdateChannelInfo and converted back to the enum
            // here.
            var service = (ServicesEnum)ChannelInfoData.ServiceType;
            switch (tag)
            {
                case "Tag17004":
                    await LauncherHelper.OpenUrlAsync(ChannelInfoData.ChannelUrl);
                    break;
                case "Tag17407":
                    ChangeServiceChat(service);
                    break;
                case "Tag17421":
                    // Comments are offered only for YouTube. The comment thread replaces the
                    // panel's child and marks the panel shown without changing the chat button
                    // label.
                    if (service != ServicesEnum.YOUTUBE) return;
                    ChatBorderChan.Child = new CommentThread(new YoutubeController(ApplicationService.TokenService), ChannelInfoData.VideoId);
                    ChatBorderChan.Visibility = Visibility.Visible;
                    isChatPanelShown = true;
                    break;
                case "Tag17512":
                    if (ServiceController is null) return;
                    var channelId = ChannelInfoData.ChannelId;
                    // For YouTube, a follow request sends ChannelId and an unfollow request sends
                    // the stored SubscribedId. For Twitch, a dialog is shown instead, the primary
                    // choice opens the channel URL, and the method returns without calling the
                    // controller.
                    if (service == ServicesEnum.YOUTUBE)
                    {
                        channelId = isChecked ? ChannelInfoData.ChannelId : ChannelInfoData.SubscribedId;
                    }
                    else if (service == ServicesEnum.TWITCH)
                    {
                        var result = await DialogUtil.TwitchInfoFollowUnfollow_Dialog();
                        if (result == ContentDialogResult.Primary)
                            await LauncherHelper.OpenUrlAsync(ChannelInfoData.ChannelUrl);
                        if (result.HasValue)
                            DialogUtil.IsSomeDialogOpened = false;
                        return;
                    }

                    // A follow succeeds when the returned SubscribedId is non-empty. The toggle is
                    // then set to the actual result: a failed follow unchecks it, and a failed
                    // unfollow (isChecked false, result false) leaves it checked.
                    bool isFollowed;
                    if (isChecked)
                    {
                        var channel = ChannelInfoData;
                        channel.SubscribedId = await ServiceController.FollowChannel(channelId);
                        isFollowed = !string.IsNullOrEmpty(ChannelInfoData.SubscribedId);
                    }
                    else
                    {
                        isFollowed = await ServiceController.UnFollowChannel(channelId);
                    }
                    if (sender is ToggleButton followToggle)
                        followToggle.IsChecked = isChecked ? isFollowed : !isFollowed;
                    break;
                case "Tag17450":
                case "Tag17440":
                    if (ServiceController is null) return;
                    // The tag is passed as the rating kind. The toggle is corrected the same way
                    // as for follow: an unsuccessful request flips it back.
                    var notified = await ServiceController.PostRateVideo(ChannelInfoData.VideoId, tag, isChecked);
                    if (sender is ToggleButton notifyToggle)
                        notifyToggle.IsChecked = isChecked ? notified : !notified;
                    break;
            }
        }

        private async void OnVisibilityChanged(object sender, WindowVisibilityChangedEventArgs args)
        {
            // Keeps the helper's hidden flag in step with the window, then recomputes the drag
            // region.
            _windowHelper.SetIsHidden(!args.Visible);
            await UpdateDragRegionAsync();
        }

        private async void OnPointerWheelChanged(object sender, PointerRoutedEventArgs e)
        {
            // Each wheel notch changes both scales by 0.1, with a floor of 0.1 and no ceiling. For
            // example, 1.0 becomes 1.1 on a wheel-up, and 0.15 becomes 0.1 on a wheel-down because
            // 0.05 is below the floor.
            var delta = e.GetCurrentPoint(ContentFrame).Properties.MouseWheelDelta;
            var step = 0.1;
            if (delta > 0)
            {
                ZoomScale.ScaleX += step;
                ZoomScale.ScaleY += step;
            }
            else if (delta < 0)
            {
                ZoomScale.ScaleX = Math.Max(ZoomScale.ScaleX - step, 0.1);
                ZoomScale.ScaleY = Math.Max(ZoomScale.ScaleY - step, 0.1);
            }

            if (CurrentPage is PlayerPageView page)
            {
                // Yields for 5 ms before the page recomputes its video layout for the new scale.
                await Task.Delay(5);
                page.UpdateVideoLayout();
            }
        }

        /// <summary>
        /// Restores identity zoom and pan, resets the zoom slider rotation and returns the speed
        /// slider to 0, then relayouts the player page in the same way as the wheel handler.
        /// </summary>
        private async void ResetZoom()
        {
            ZoomScale.ScaleX = 1;
            ZoomScale.ScaleY = 1;
            ZoomTranslate.X = 0;
            ZoomTranslate.Y = 0;
            ZoomSliderTransform.Angle = 0;
            SpeedSlider.Value = 0;

            if (CurrentPage is PlayerPageView page)
            {
                await Task.Delay(5);
                page.UpdateVideoLayout();
            }
        }

        private async void OnAppTitleBarLoaded(object sender, RoutedEventArgs e)
        {
            if (AppWindowTitleBar.IsCustomizationSupported())
            {
                await SetDragRegionAsync(_windowHelper.appWindow);
            }
        }

        private async void OnAppTitleBarSizeChanged(object sender, SizeChangedEventArgs e)
        {
            await UpdateDragRegionAsync();
        }

        /// <summary>
        /// Called from event handlers and after channel updates. Any exception raised here is
        /// caught and discarded, so callers never see a failure.
        /// </summary>
        public async Task UpdateDragRegionAsync()
        {
            try
            {
                if (this.GetTitleBarState() == 15)
                    this.SetTitleBarState(0);

                if (!AppWindowTitleBar.IsCustomizationSupported()) return;

                var titleBar = _windowHelper.appWindow.TitleBar;
                if (titleBar?.ExtendsContentIntoTitleBar == true)
                {
                    await SetDragRegionAsync(_windowHelper.appWindow);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a single drag rectangle covering the gap between the app bar (plus the control
        /// panel when it is visible) and the menu. The 100 ms delay lets the new AppBar MaxWidth
        /// affect ActualWidth before it is read. Example: a 1200-wide title bar caps AppBar at 348;
        /// with the panel, left is 388; a 100-wide menu adds 48 to give 148; the width is 664. At
        /// scale 1.5 the rectangle starts at 582 and is 996 wide.
        /// </summary>
        private async Task SetDragRegionAsync(AppWindow appWindow)
        {
            if (appWindow is null) return;
            if (!AppWindowTitleBar.IsCustomizationSupported()) return;
            if (!appWindow.TitleBar.ExtendsContentIntoTitleBar) return;

            var scale = _windowHelper.GetScaleAdjustmentHeight();
            var dragRects = new List<RectInt32>();
            var barOffset = (int)(AppTitleBar.ActualWidth / 4);
            AppBar.MaxWidth = barOffset + 48;
            await Task.Delay(100);

            var panelWidth = ControlPanel.Visibility == Visibility.Collapsed ? 0 : 40;
            var menuMargin = 48;
            var menuWidth = (int)AppMenu.ActualWidth + menuMargin;
            var left = (int)AppBar.ActualWidth + panelWidth;
            // Math.Abs keeps the width non-negative even when the bars together are wider than the
            // title bar.
            var width = Math.Abs(left + menuWidth - (int)AppTitleBar.ActualWidth);

            RectInt32 dragRect = default;
            dragRect.X = (int)(left * scale);
            dragRect.Y = 3;
            dragRect.Width = (int)(width * scale);
            dragRect.Height = (int)(AppTitleBar.ActualHeight * scale);
            dragRects.Add(dragRect);

            appWindow.TitleBar?.SetDragRectangles(dragRects.ToArray());
        }

        /// <summary>
        /// Unknown services are checked against the YouTube token domain. Without a token, channel
        /// info is cleared, the plain channel icon is shown and the method returns before any
        /// controller is created.
        /// </summary>
        public async Task UpdateChannelInfo(string channelId, ServicesEnum service)
        {
            if (!(ApplicationService.TokenService?.IsTokenChannelAvaiable(service switch { ServicesEnum.TWITCH => Authenticate.Enums.DomainType.Twitch, ServicesEnum.DAILYMOTION => Authenticate.Enums.DomainType.Dailymotion, _ => Authenticate.Enums.DomainType.YouTube }) ?? false))
            {
                ChannelInfoData = null;
                ChatText.Visibility = Visibility.Collapsed;
                ChannelIcon.Visibility = Visibility.Visible;
                ControlPanel.Visibility = Visibility.Visible;
                ChatText.Content = null;
                await UpdateDragRegionAsync();
                return;
            }

            if (ChannelInfoControl is null) return;
            // No reload happens when the loaded info's VideoId already equals the passed id.
            if (ChannelInfoData?.VideoId == channelId) return;

            // Clears the previous channel state and starts the busy indicator and animation; the
            // finally block stops them on every later exit, including the early return for an
            // unknown service.
            ChannelInfoControl.ChannelInfo = null;
            ChannelInfoData = null;
            ServiceController = null;
            ControlPanel.Visibility = Visibility.Visible;
            ChannelIcon.Visibility = Visibility.Collapsed;
            ChatPerson.Visibility = Visibility.Collapsed;
            ChatIcon.IsActive = true;
            PlaySpeedRalenty.Begin();

            try
            {
                try
                {
                    ServiceController = service switch
                    {
                        ServicesEnum.YOUTUBE => new YoutubeController(ApplicationService.TokenService),
                        ServicesEnum.TWITCH => new TwitchController(ApplicationService.TokenService),
                        ServicesEnum.DAILYMOTION => new DailymotionController(ApplicationService.TokenService),
                        _ => null
                    };
                    if (ServiceController is null) return;

                    ChannelInfoData = await ServiceController.GetChannelInfoAsync(channelId);

                    if (ChannelInfoData is null)
                    {
                        ChatText.Content = null;
                        ChatText.Visibility = Visibility.Collapsed;
                        ChannelIcon.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ChatText.Content = ChannelInfoData.Title;
                        ChatText.Visibility = Visibility.Visible;
                        if (!string.IsNullOrWhiteSpace(ChannelInfoData.Thumbnail))
                        {
                            // The thumbnail is decoded at 35x35 for the person picture. A red
                            // border marks a subscribed channel. ServiceType is recorded so that
                            // the channel button handler knows which service the data came from.
                            var picture = new BitmapImage { UriSource = new Uri(ChannelInfoData.Thumbnail), DecodePixelHeight = 35, DecodePixelWidth = 35 };
                            ChatPerson.ProfilePicture = picture;
                            ChatPerson.Visibility = Visibility.Visible;
                        }
                        ChannelBorder.Color = ChannelInfoData.HasSubscribed ? Colors.Red : Colors.White;
                        ChannelInfoData.ServiceType = (int)service;
                        ChannelInfoControl.ChannelInfo = ChannelInfoData;
                    }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                ChatIcon.IsActive = false;
                PlaySpeedRalenty.Stop();
                await UpdateDragRegionAsync();
            }
        }

        /// <summary>
        /// true restarts the move helper after a 300 ms pause, but only when auto position is
        /// enabled; false always stops it.
        /// </summary>
        public async void OnVideoAutoPosition(bool value)
        {
            if (value)
            {
                if (!appContext.IsAutoPositionEnabled) return;
                _windowMoveHelper?.Stop();
                await Task.Delay(300);
                _windowMoveHelper?.Start();
            }
            else
            {
                _windowMoveHelper?.Stop();
            }
        }

        /// <summary>
        /// Removes the saved favorite when one exists; the icon and flag are reset only when the
        /// collection removal succeeds. Otherwise it shows the favorite dialog, unless another
        /// dialog is already open, and stores the returned entry. IsSomeDialogOpened is held true
        /// while this method's dialog is showing.
        /// </summary>
        public async Task ToggleFavoriteAsync()
        {
            if (_requestedActive) return;
            _requestedActive = true;
            await Task.Delay(100);
            HideFlyouts();

            if (appContext.HasSavedFavorite)
            {
                if (ApplicationService.FavoriteCollection.Remove(FavoriteSaved))
                {
                    AppLikeButton.Icon = new FontIcon()
                    {
                        Glyph = "Glyph16951",
                        FontFamily = (FontFamily)Application.Current.Resources["FluentIcons"]
                    };
                    FavoriteSaved = null;
                    appContext.HasSavedFavorite = false;
                    FavoritePageView.Current?.Config(ApplicationService.FavoriteCollection);
                }
                _requestedActive = false;
                return;
            }

            if (DialogUtil.IsSomeDialogOpened)
            {
                _requestedActive = false;
                return;
            }

            DialogUtil.IsSomeDialogOpened = true;
            // A favorite is saved only when the primary button was chosen and the dialog returned
            // an entry; the icon then switches to the filled glyph.
            var result = await appContext.Shell.CreateFavoriteDialog(uPlayer.ConstantObj.LIBRARY_FILE_ADD).ShowAsync();
            if (result.Key == ContentDialogResult.Primary && result.Value is not null)
            {
                AppLikeButton.Icon = new FontIcon()
                {
                    Glyph = "Glyph16947",
                    FontFamily = (FontFamily)Application.Current.Resources["FluentIcons"],
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 185, 0))
                };
                FavoriteSaved = result.Value;
                appContext.HasSavedFavorite = true;
                FavoritePageView.Current?.Config(ApplicationService.FavoriteCollection);
            }
            DialogUtil.IsSomeDialogOpened = false;
            _requestedActive = false;
        }
    }
}
