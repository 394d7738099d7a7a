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
    public sealed partial class VideoPlayerWindow : Window, IExtendedUserControl
    {
        readonly ApplicationContext appContext;
        ShortcutsHelper shortcutsHelper;
        SizeInt32 DefaultWindowSize;
        Page CurrentPage;
        FileEnum Type;
        WindowHelper _windowHelper;
        WindowMoveHelper _windowMoveHelper;
        FavoriteModel FavoriteSaved;
        public ChannelInfoModel ChannelInfoData;
        IController ServiceController;
        public DispatcherTimer AutoHideControl;
        bool IsPanelHidden, onkeydown = false, KnownKey = false;
        DisplayRequest _displayRequest;
        bool _requestedActive;
        byte test = 0x00;
        IntPtr mHandle;
        public VideoPlayerWindow(ApplicationContext context)
        {
            InitializeComponent();
            appContext = context;
            _windowHelper = new WindowHelper(this);
            _windowMoveHelper = new WindowMoveHelper(_windowHelper, DispatcherQueue.GetForCurrentThread());

            if (appContext.Session.Media.Kind == MediaKind.Video)
            {
                var scale = _windowHelper.GetScaleFactor();
                DefaultWindowSize = new((int)(1280 * scale), (int)(720 * scale));
            }
            else
            {
                DefaultWindowSize = new(1280, 720);
            }

            _windowHelper.Resize(DefaultWindowSize, false);
            _windowHelper.SetIsHidden(false);
            _windowHelper.SetMinSize(DefaultWindowSize);
            _windowHelper.MoveToCenter();

            _windowHelper.SetTitle("DorvaTor Player V" + (appContext.Version ?? ""));

            _windowHelper.SetIcon();
            _windowHelper.SetOpacity(1);
            _windowHelper.AppWindow.Closing -= OnAppWindowClosing;
            _windowHelper.AppWindow.Closing += OnAppWindowClosing;

            if (AppWindowTitleBar.IsCustomizationSupported())
            {
                var titleBar = _windowHelper.AppWindow.TitleBar;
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

        private async void OnButtonClick(object sender, RoutedEventArgs e)
        {
            AppBarButton button = null;
            bool isEnabled = false;
            bool isFullScreen = appContext.Session.WindowState == PlayerWindowState.FullScreen;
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
                    if (ChannelInfoData is not null)
                        ChannelInfoControl.Show();
                    else
                        appContext.IsSignInRequested = true;
                    break;
                case "Tag16941":
                    if (SettingsWindow.Current is null)
                    {
                        SettingsWindow.Create(appContext.Settings);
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
                    if (appContext.Session.IsStreaming && appContext.Session.Media.Service != ServicesEnum.Local) return;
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
                    if (appContext.Session.Shell is null) return;
                    await appContext.Session.Shell.Navigator.NavigateAsync(tag);
                    break;
                case "Tag16904":
                    appContext.Session.ShowControls = !appContext.Session.ShowControls;
                    var showControls = appContext.Session.ShowControls;
                    var controlsLabel = showControls ? "Str21253" : "Str21326";
                    SpeedSliderTransform.Angle = showControls ? 0 : 180;
                    if (button is null) return;
                    button.Label = controlsLabel.GetLocalized();
                    break;
                case "Tag16666":
                    ResetZoom();
                    break;
                case "Tag17243":
                    if (!isEnabled) return;
                    onkeydown = !onkeydown;
                    ChatBorderChan.Visibility = onkeydown ? Visibility.Visible : Visibility.Collapsed;
                    ChatBorderChan.ManipulationMode = onkeydown ? ManipulationModes.TranslateY : ManipulationModes.None;
                    var chatLabel = onkeydown ? "Str20585" : "Str21282";
                    AppChatButton.Label = chatLabel.GetLocalized();
                    break;
                case "Tag17232":
                    if (isFullScreen) OnFullScreen();
                    _windowHelper.Presenter.Minimize();
                    break;
                case "Tag16900":
                    if (isFullScreen)
                    {
                        OnFullScreen();
                        break;
                    }
                    KnownKey = !KnownKey;
                    if (KnownKey)
                        _windowHelper.Resize(new SizeInt32(DefaultWindowSize.Width * 2, DefaultWindowSize.Height * 2), false);
                    else
                        _windowHelper.Resize(DefaultWindowSize, false);
                    break;
                case "Tag20333":
                    var currentService = appContext.Session.Media.Service;
                    ((App)Application.Current).OpenService(currentService);
                    break;
                case "Tag17249":
                    ToggleCompactOverlay();
                    break;
            }
        }

        private async void OnChannelButtonClick(object sender, EventArgs e)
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

            var service = (ServicesEnum)ChannelInfoData.GetServiceType();
            switch (tag)
            {
                case "Tag17004":
                    await LauncherUtil.OpenAsync(ChannelInfoData.GetUrl());
                    break;
                case "Tag17407":
                    ChangeServiceChat(service);
                    break;
                case "Tag17512":
                    if (ServiceController is null) return;
                    var channelId = ChannelInfoData.GetChannelId();
                    if (service == ServicesEnum.YOUTUBE)
                    {
                        channelId = isChecked ? ChannelInfoData.GetChannelId() : ChannelInfoData.GetSubscriptionId();
                    }
                    else if (service == ServicesEnum.TWITCH)
                    {
                        var result = await DialogUtil.ShowExternalLinkDialogAsync();
                        if (result == ContentDialogResult.Primary)
                            await LauncherUtil.OpenAsync(ChannelInfoData.GetUrl());
                        if (result.HasValue)
                            DialogUtil.IsSomeDialogOpened = false;
                        return;
                    }

                    bool isFollowed;
                    if (isChecked)
                    {
                        var channel = ChannelInfoData;
                        channel.SetSubscriptionId(await ServiceController.SubscribeAsync(channelId));
                        isFollowed = !string.IsNullOrEmpty(ChannelInfoData.GetSubscriptionId());
                    }
                    else
                    {
                        isFollowed = await ServiceController.UnsubscribeAsync(channelId);
                    }
                    if (sender is ToggleButton followToggle)
                        followToggle.IsChecked = isChecked ? isFollowed : !isFollowed;
                    break;
                case "Tag17450":
                case "Tag17440":
                    if (ServiceController is null) return;
                    var notified = await ServiceController.SetNotificationAsync(ChannelInfoData.GetId(), tag, isChecked);
                    if (sender is ToggleButton notifyToggle)
                        notifyToggle.IsChecked = isChecked ? notified : !notified;
                    break;
            }
        }

        private async void OnVisibilityChanged(object sender, WindowVisibilityChangedEventArgs args)
        {
            _windowHelper.SetIsHidden(!args.Visible);
            await UpdateDragRegionAsync();
        }

        private async void OnPointerWheelChanged(object sender, PointerRoutedEventArgs e)
        {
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

            if (CurrentPage is PlayerPage page)
            {
                await Task.Delay(5);
                page.UpdateVideoLayout();
            }
        }

        private async void ResetZoom()
        {
            ZoomScale.ScaleX = 1;
            ZoomScale.ScaleY = 1;
            ZoomTranslate.X = 0;
            ZoomTranslate.Y = 0;
            ZoomSliderTransform.Angle = 0;
            SpeedSlider.Value = 0;

            if (CurrentPage is PlayerPage page)
            {
                await Task.Delay(5);
                page.UpdateVideoLayout();
            }
        }

        private async void OnAppTitleBarLoaded(object sender, RoutedEventArgs e)
        {
            if (AppWindowTitleBar.IsCustomizationSupported())
            {
                await SetDragRegionAsync(_windowHelper.AppWindow);
            }
        }

        private async void OnAppTitleBarSizeChanged(object sender, SizeChangedEventArgs e)
        {
            await UpdateDragRegionAsync();
        }

        public async Task UpdateDragRegionAsync()
        {
            try
            {
                if (this.GetTitleBarState() == 15)
                    this.SetTitleBarState(0);

                if (!AppWindowTitleBar.IsCustomizationSupported()) return;

                var titleBar = _windowHelper.AppWindow.TitleBar;
                if (titleBar?.ExtendsContentIntoTitleBar == true)
                {
                    await SetDragRegionAsync(_windowHelper.AppWindow);
                }
            }
            catch (Exception)
            {
            }
        }

        private async Task SetDragRegionAsync(AppWindow appWindow)
        {
            if (appWindow is null) return;
            if (!AppWindowTitleBar.IsCustomizationSupported()) return;
            if (!appWindow.TitleBar.ExtendsContentIntoTitleBar) return;

            var scale = _windowHelper.GetScaleFactor();
            var dragRects = new List<RectInt32>();
            var barOffset = (int)(AppTitleBar.ActualWidth / 4);
            AppBar.MaxWidth = barOffset + 48;
            await Task.Delay(100);

            var panelWidth = ControlPanel.Visibility == Visibility.Collapsed ? 0 : 40;
            var menuMargin = 48;
            var menuWidth = (int)AppMenu.ActualWidth + menuMargin;
            var left = (int)AppBar.ActualWidth + panelWidth;
            var width = Math.Abs(left + menuWidth - (int)AppTitleBar.ActualWidth);

            RectInt32 dragRect = default;
            dragRect.X = (int)(left * scale);
            dragRect.Y = 3;
            dragRect.Width = (int)(width * scale);
            dragRect.Height = (int)(AppTitleBar.ActualHeight * scale);
            dragRects.Add(dragRect);

            appWindow.TitleBar?.SetDragRectangles(dragRects.ToArray());
        }

        public async Task UpdateChannelInfo(string channelId, ServicesEnum service)
        {
            if (!(ApplicationService.Auth?.IsAuthorized(ApplicationService.Auth.Token) ?? false))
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
            if (ChannelInfoData?.GetId() == channelId) return;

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
                        ServicesEnum.YOUTUBE => new YoutubeController(ApplicationService.Credentials),
                        ServicesEnum.TWITCH => new TwitchController(ApplicationService.Credentials),
                        ServicesEnum.DAILYMOTION => new DailymotionController(ApplicationService.Credentials),
                        _ => null
                    };
                    if (ServiceController is null) return;

                    ChannelInfoData = await ServiceController.GetByChannelIdAsync(channelId);

                    if (ChannelInfoData is null)
                    {
                        ChatText.Content = null;
                        ChatText.Visibility = Visibility.Collapsed;
                        ChannelIcon.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ChatText.Content = ChannelInfoData.GetTitle();
                        ChatText.Visibility = Visibility.Visible;
                        if (!string.IsNullOrWhiteSpace(ChannelInfoData.GetPicture()))
                        {
                            var picture = new BitmapImage { UriSource = new Uri(ChannelInfoData.GetPicture()), DecodePixelHeight = 35, DecodePixelWidth = 35 };
                            ChatPerson.ProfilePicture = picture;
                            ChatPerson.Visibility = Visibility.Visible;
                        }
                        ChannelBorder.Color = ChannelInfoData.GetIsFollow() ? Colors.Red : Colors.White;
                        ChannelInfoData.SetServiceType((int)service);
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

        public async Task ToggleFavoriteAsync()
        {
            if (_requestedActive) return;
            _requestedActive = true;
            await Task.Delay(100);
            HideFlyouts();

            if (appContext.IsFavorite)
            {
                if (FavoriteUtil.Remove(FavoriteSaved))
                {
                    AppLikeButton.Icon = new FontIcon()
                    {
                        Glyph = "Glyph16951",
                        FontFamily = (FontFamily)Application.Current.Resources["FluentIcons"]
                    };
                    FavoriteSaved = null;
                    appContext.IsFavorite = false;
                    FavoriteUtil.NotifyChanged();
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
            var result = await appContext.Session.Shell.CreateFavoriteDialog("Str16912").ShowAsync();
            if (result.Key == ContentDialogResult.Primary && result.Value is not null)
            {
                AppLikeButton.Icon = new FontIcon()
                {
                    Glyph = "Glyph16947",
                    FontFamily = (FontFamily)Application.Current.Resources["FluentIcons"],
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 185, 0))
                };
                FavoriteSaved = result.Value;
                appContext.IsFavorite = true;
                FavoriteUtil.NotifyChanged();
            }
            DialogUtil.IsSomeDialogOpened = false;
            _requestedActive = false;
        }
    }
}
