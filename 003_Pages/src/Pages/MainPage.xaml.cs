/*
 * Builds the application's main window shell: it sets up the custom title bar, the left navigation
 * with one entry per enabled service, a side service panel and a main content area, plus two info
 * bars for messages. Pages are created once per type and reused through
 * ApplicationService.PageCache, so later navigations swap cached instances in and out of
 * ProjectPage or ServiceFrame. Messages from a second launch, the URI scheme handler and extension
 * connection events all arrive here and end up as navigation, imports, dependency commands or info
 * bar text. The domainSessions map and visibleNavigationItens counter are shared by service
 * toggling, unpinning and enabling of the service entries. Closing is cancelled once so that data
 * can be persisted before the window really closes.
 */
using Authenticate.Enums;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Extensions;
using rallaLio.Handlers;
using rallaLio.Interfaces;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Controls.InfoBar;
using rallaLio.Pages.Subscribe;
using rallaLio.Utils;
using dorvaTor.Extensions;
using DependencyUpdater.Models;
using Windows.Graphics;
using Windows.Storage;

// To learn more about WinUI, the WinUI project structure,
// and more about our project templates, see: http://aka.ms/winui-project-info.

namespace rallaLio.Pages;

public sealed partial class MainPage : Page, uMainPageControl
{
    /// <summary>
    /// Set only after the first close request has finished its shutdown work; while it is false,
    /// AppWindow_Closing cancels the close.
    /// </summary>
    bool _closing = false;

    /// <summary>
    /// Per service domain flag: true marks a domain whose navigation item SetServiceItemsEnabled
    /// leaves untouched. It is set by OnSessionChanged and UnpinPage, and seeded false for each
    /// domain the first time it is met.
    /// </summary>
    Dictionary<DomainType, bool> domainSessions = new();

    /// <summary>
    /// Number of service items currently inserted into the navigation menu; it offsets the insert
    /// position and drives the separator's visibility.
    /// </summary>
    int visibleNavigationItens = 0;

    private DataStore DataStore => ApplicationService.BaseStorage;

    public WindowExt WindowHelper { get; set; }

    private WindowActivatedHandler MainActivatedHelper { get; set; }

    public UriSchemeHandler UriSchemeComunicator { get; set; }

    /// <summary>
    /// Write-only bridge that lets other code spin or stop the loading ring without touching the
    /// control.
    /// </summary>
    public bool ProgressLoadingVideo { set => LoadingVideoRing.IsActive = value; }

    public string ShortcutsMessage { set => ShortcutsTip.Subtitle = value; }

    #region personalization
    /// <summary>
    /// Setting the theme on the root element makes every child that has no theme of its own follow
    /// it.
    /// </summary>
    private ElementTheme ChangeAppTheme { set => ((FrameworkElement)Content).RequestedTheme = value; }
    #endregion


    #region public-methods
    /// <summary>
    /// Wires the window helper, scheme handler and theme events, publishes this page through
    /// Current and ApplicationService, and adds a navigation item for each enabled service before
    /// the title bar is configured.
    /// </summary>
    public MainPage()
    {
        InitializeComponent();

        WindowHelper = new WindowExt(App.MainWindow);
        WindowHelper.Title("dorvaTor Player");
        WindowHelper.MinWidth = 800;
        MainActivatedHelper = new WindowActivatedHandler(this);
        UriSchemeComunicator = new UriSchemeHandler();
        UriSchemeComunicator.OnMessage += OnSchemeMessage;
        Current = this;
        ApplicationService.MainPageControl = this;
        ApplicationService.Loader = LoadingVideoRing;
        SettingPageView.SettingThemeChanged += OnThemeChanged;
        // Services are visited in AvailableServices order, so that order becomes the order of
        // their navigation items.
        foreach (ServicesAvailableModel service in ApplicationService.AvailableServices)
            ToggleServiceNavItem(service);
        LoadLicence();

        #region window-manipullation
        // Drawing into the title bar needs drag rectangles to be set by hand, so the Loaded and
        // SizeChanged handlers recompute them; without support the custom bar is hidden.
        if (AppWindowTitleBar.IsCustomizationSupported())
        {
            AppWindowTitleBar titleBar = WindowHelper.appWindow.TitleBar;
            titleBar.ExtendsContentIntoTitleBar = true;
            WindowHelper.appWindow.TitleBar.IconShowOptions = IconShowOptions.HideIconAndSystemMenu;
            titleBar.ButtonBackgroundColor = Colors.Transparent;
            titleBar.ButtonInactiveBackgroundColor = Colors.Transparent;

            // Each event is unsubscribed before subscribing so that building the page again on the
            // same window still leaves a single handler attached.
            AppTitleBar.Loaded -= AppTitleBar_Loaded;
            AppTitleBar.SizeChanged -= AppTitleBar_SizeChanged;
            AppTitleBar.Loaded += AppTitleBar_Loaded;
            AppTitleBar.SizeChanged += AppTitleBar_SizeChanged;
        }
        else
        {
            AppTitleBar.Visibility = Visibility.Collapsed;
        }

        WindowHelper.appWindow.Closing -= AppWindow_Closing;
        WindowHelper.appWindow.Closing += AppWindow_Closing;

        App.MainWindow.Closed -= MainWindow_Closed;
        App.MainWindow.Closed += MainWindow_Closed;

        App.MainWindow.VisibilityChanged -= MainWindow_VisibilityChanged;
        App.MainWindow.VisibilityChanged += MainWindow_VisibilityChanged;
        #endregion
    }

    /// <summary>
    /// Only a non-blank string is forwarded; any other launch argument is ignored.
    /// </summary>
    public void LoadArguments(object args)
    {
        if (args is string message && !string.IsNullOrWhiteSpace(message))
            OnSchemeMessage(message);
    }
    #endregion

    #region native-methods

    private void InfoBarListener(object sender, RoutedEventArgs args)
    {
        AppInfoBar.IsOpen = false;
    }

    /// <summary>
    /// Besides hiding the bar, the action button starts a reconnect without waiting for it.
    /// </summary>
    private void ExtensionInfoBarListener(object sender, RoutedEventArgs args)
    {
        ExtensionInfoBar.IsOpen = false;
        _ = ApplicationService.ReconnectExtensions();
    }

    /// <summary>
    /// The first close request is cancelled, then the storage's service is stopped, extensions
    /// reconnect and all data is persisted; only after that is the flag set and Close called again.
    /// A request arriving with the flag already set is not cancelled.
    /// </summary>
    private async void AppWindow_Closing(AppWindow sender, AppWindowClosingEventArgs args)
    {
        args.Cancel = !_closing;

        if (!_closing)
        {
            // A failure while stopping the service is swallowed so that the reconnect and
            // persistence steps still run.
            try
            {
                var storage = ApplicationService.BaseStorage;
                if (storage != null)
                {
                    var brightDataService = storage.BrightData;
                    if (brightDataService != null)
                    {
                        brightDataService.Stop();
                    }
                }
            }
            catch (Exception)
            {

            }

            await ApplicationService.ReconnectExtensions();
            await ApplicationService.PersistAllAsync();
            _closing = true;
        }

        App.MainWindow.Close();
    }

    private void MainWindow_Closed(object sender, WindowEventArgs args)
    {
        UriSchemeComunicator?.Close();
    }

    private async void MainWindow_VisibilityChanged(object sender, WindowVisibilityChangedEventArgs args)
    {
        await UpdateDragRegion();
    }

    /// <summary>
    /// The invoked item's Content string is the navigation key; a missing item or content gives
    /// null, which matches no case.
    /// </summary>
    private void ApplicationNav_ItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
    {
        var item = args.InvokedItemContainer as NavigationViewItem;

        NavigateTo(item?.Content?.ToString(), item, false);
    }

    /// <summary>
    /// Keys under navigation.item that open nothing return early and skip the drag region update;
    /// page keys show a cached page and then recompute the drag rectangles, because the service
    /// panel's visibility changes the left rectangle.
    /// </summary>
    private async void NavigateTo(string message, NavigationViewItem item, bool refresh)
    {
        switch (message)
        {
            case "${navigation.item.search}":
                return;
            case "${navigation.item.news}":
            case "${navigation.item.music}":
            case "${navigation.item.live}":
                // News, music and live only show their key as info bar text, with no title.
                handleInfoBar(message, null);
                return;
            case "${navigation.item.shortcuts}":
                ShortcutsTip.IsOpen = !ShortcutsTip.IsOpen;
                return;
            case "${navigation.page.youtube}":
                ShowPage<Subscribe.YoutubePageView>();
                break;
            case "${navigation.page.twitch}":
                ShowPage<Subscribe.TwitchPageView>();
                break;
            case "${navigation.page.dailymotion}":
                ShowPage<Subscribe.DailymotionPageView>();
                break;
            case "${navigation.page.window}":
                // The window page opens only when the data store reports an active session for the
                // current one; a null store counts as no session.
                if (DataStore?.HasActiveSession(DataStore.CurrentSession) != true)
                    return;

                ShowPage<WindowPageView>();
                break;
            case "${navigation.page.radios}":
                ShowPage<RadioPageView>();
                break;
            case "${navigation.page.favorite}":
                ShowPage<FavoritePageView>();
                break;
            case "${navigation.page.history}":
                ShowPage<HistoryPageView>();
                break;
            case "${navigation.item.hub}":
                // For the hub the refresh flag is passed as reload, so invoking it again while it
                // is shown returns the home page to its start.
                ShowPage<HomePageView>(false, refresh);
                break;
            case "${navigation.item.settings}":
                ShowPage<SettingPageView>(false, false);
                break;
        }

        await UpdateDragRegion();

        // Looks up or creates the single cached instance of the page type. Non-service pages
        // replace ProjectPage content; service pages go into ServiceFrame and make the side panel
        // visible.
        void ShowPage<TPage>(bool isServicePage = true, bool reload = false) where TPage : Page
        {
            Type targetType = typeof(TPage);

            if (!ApplicationService.PageCache.TryGetValue(targetType, out Page targetPageInstance))
            {
                targetPageInstance = (Page)Activator.CreateInstance(targetType);
                ApplicationService.PageCache.Add(targetType, targetPageInstance);
            }

            if (!isServicePage)
            {
                // If the requested main page is already shown it is not reassigned, which keeps
                // its current state.
                if (ProjectPage.Content is TPage)
                {
                    if (ProjectPage.Content is HomePageView homePageView && reload)
                        homePageView.GoHomePage();

                    return;
                }

                ProjectPage.Content = targetPageInstance;
                return;
            }

            // If the service page is already in the frame, only the panel is made visible again
            // and the menu item re-selected.
            if (ServiceFrame.Content is TPage)
            {
                RestoreServicePanel();
                return;
            }

            ServicePanel.Visibility = Visibility.Visible;
            ServiceFrame.Visibility = Visibility.Visible;
            ServiceFrame.Content = targetPageInstance;
        }

        void RestoreServicePanel()
        {
            ServicePanel.Visibility = Visibility.Visible;
            ServiceFrame.Visibility = Visibility.Visible;

            if (item != null)
                item.IsSelected = true;
        }
    }

    /// <summary>
    /// Buttons identify their action by Tag; a button without a tag does nothing.
    /// </summary>
    private async void ServicePanelButton_Click(object sender, RoutedEventArgs e)
    {
        string tag = null;

        if (sender is AppBarButton appBarButton)
            tag = (string)appBarButton.Tag;
        else if (sender is Button button)
            tag = (string)button.Tag;

        if (tag == null)
            return;

        if (tag == "close-service-panel")
        {
            // Closing the panel always clears the menu selection, even when the frame is already
            // empty.
            ApplicationNav.SelectedItem = null;

            if (ServiceFrame.Content == null)
                return;

            UnpinPage(true, ServiceFrame.Content.GetType());
        }
        else if (tag == "open-player")
        {
            await ApplicationService.OpenPlayerWindow();
        }
        else if (tag == "mini-mode")
        {
            ShortcutsTip.IsOpen = false;
            (App.MainWindow as dorvaTor.MainWindow)?.ShowMiniMode();
        }
    }

    /// <summary>
    /// Also accepts a plain string sender, so code can start an import by passing the tag itself.
    /// </summary>
    private async void ImportMenuItem_Click(object sender, RoutedEventArgs e)
    {
        string tag = null;

        if (sender is MenuFlyoutItem menuItem)
            tag = menuItem.Tag as string;
        else if (sender is string text)
            tag = text;

        if (tag == null)
            return;

        // The general data import runs in a dialog hosted on this page's XamlRoot and stops here.
        if (tag == "import-data")
        {
            var dialog = new ContentDialog { XamlRoot = XamlRoot };
            dialog.Content = new Views.DataImport(dialog);
            await dialog.ShowAsync();
            return;
        }

        // Each service tag chooses a picker and the file format it reads: YouTube as Csv, Twitch
        // as Json, Dailymotion as Text. An unknown tag leaves files null and the method returns.
        IReadOnlyList<StorageFile> files = null;
        FileEnum fileType = default;
        ServicesEnum serviceType = default;
        var picker = new FilePickerHelper(App.MainWindow);

        if (tag == "import-youtube")
        {
            files = await picker.PickYoutubeFilesAsync();
            fileType = FileEnum.Csv;
            serviceType = ServicesEnum.YOUTUBE;
        }
        else if (tag == "import-twitch")
        {
            files = await picker.PickTwitchFilesAsync();
            fileType = FileEnum.Json;
            serviceType = ServicesEnum.TWITCH;
        }
        else if (tag == "import-dailymotion")
        {
            files = await picker.PickDailymotionFilesAsync();
            fileType = FileEnum.Text;
            serviceType = ServicesEnum.DAILYMOTION;
        }

        if (files == null || files.Count == 0)
            return;

        await new SubscriptionImporter(null).ImportFilesAsync(files, fileType, serviceType);
    }

    /// <summary>
    /// Adds or removes one service's navigation item. On removal it also drops the cached page
    /// after clearing its session, keeping it if keepSession is true, and empties the service panel
    /// if that page was showing.
    /// </summary>
    private async void ToggleServiceNavItem(ServicesAvailableModel service, bool keepSession = false)
    {
        DomainType domain = service.Domain;
        string name = domain.ToString();

        if (service.IsEnabled)
        {
            var newFooter = new NavigationViewItem();
            var toolTip = new ToolTip();
            var icon = new PathIcon();

            // The item name ServiceNavItem plus the domain is what FindName looks for later; the
            // content key becomes, for YouTube, ${navigation.page.youtube}, which NavigateTo
            // matches.
            newFooter.Name = "ServiceNavItem" + name;
            newFooter.Content = "${navigation.page." + name.ToLower() + "}";
            AutomationProperties.SetName(newFooter, name);
            newFooter.Tag = service;
            toolTip.Content = name;
            ToolTipService.SetToolTip(newFooter, toolTip);
            icon.Data = GeometryUtil.PathMarkupToGeometry(service.Icon);
            newFooter.Icon = icon;

            if (!domainSessions.ContainsKey(domain))
                domainSessions.Add(domain, false);

            // Service items start at menu index 8 and follow one another: with two services
            // already shown the next one goes to index 10.
            ApplicationNav.MenuItems.Insert(8 + visibleNavigationItens, newFooter);
            visibleNavigationItens += 1;
        }
        else
        {
            if (ApplicationNav.FindName("ServiceNavItem" + name) is NavigationViewItem oldItem)
            {
                ApplicationNav.MenuItems.Remove(oldItem);
                visibleNavigationItens -= 1;
            }

            // Only these three domains have a page type; for any other domain nothing more is done
            // after the item is removed.
            Type targetType = domain switch
            {
                DomainType.YouTube => typeof(Subscribe.YoutubePageView),
                DomainType.Twitch => typeof(Subscribe.TwitchPageView),
                DomainType.Dailymotion => typeof(Subscribe.DailymotionPageView),
                _ => null
            };

            if (targetType == null)
                return;

            // Removing the cache entry means the next visit builds a fresh page instance.
            if (ApplicationService.PageCache.TryGetValue(targetType, out Page pageInstance))
            {
                if (pageInstance is ProviderType pageTarged)
                {
                    pageTarged.ClearSession(keepSession);
                    ApplicationService.PageCache[targetType] = null;
                    ApplicationService.PageCache.Remove(targetType);
                }
            }

            // The drag region is refreshed whenever the frame holds any page, even one of another
            // service.
            if (ServiceFrame.Content != null)
            {
                if (ServiceFrame.Content.GetType() == targetType)
                {
                    ServiceFrame.Content = null;
                    ServiceFrame.Visibility = Visibility.Collapsed;
                    ServicePanel.Visibility = Visibility.Collapsed;
                }

                await UpdateDragRegion();
            }
        }

        // The separator is shown only while at least one service item is in the menu.
        if (visibleNavigationItens < 1)
        {
            VisibleItensSeparator.Visibility = Visibility.Collapsed;
        }
        else
        {
            VisibleItensSeparator.Visibility = Visibility.Visible;
        }
    }

    /// <summary>
    /// Applies the enabled state to each service item whose domain flag is false; a domain not yet
    /// in the map is added as false and updated. The list is copied first so that changes to
    /// AvailableServices during the awaited delay do not break the loop.
    /// </summary>
    private async void SetServiceItemsEnabled(bool isEnabled)
    {
        await Task.Delay(20);

        foreach (var service in ApplicationService.AvailableServices.ToList())
        {
            DomainType domain = service.Domain;
            string name = domain.ToString();

            if (!domainSessions.ContainsKey(domain))
            {
                domainSessions.Add(domain, false);
            }
            else if (domainSessions[domain])
            {
                continue;
            }

            if (ApplicationNav.FindName("ServiceNavItem" + name) is NavigationViewItem item)
                item.IsEnabled = isEnabled;
        }
    }

    /// <summary>
    /// With isFooter true the panel is closed and the page's Unpin is started without waiting; with
    /// false the cached page is put back in the panel. Either way the matching menu item's
    /// selection is then set to show whether the page is pinned.
    /// </summary>
    private async void UnpinPage(bool isFooter, Type targetType)
    {
        if (isFooter)
        {
            ApplicationNav.SelectedItem = null;
            ServiceFrame.Content = null;
            ServiceFrame.Visibility = Visibility.Collapsed;
            ServicePanel.Visibility = Visibility.Collapsed;

            if (targetType == typeof(RadioPageView))
            {
                // The radio page is taken from its Current instance rather than the cache.
                _ = RadioPageView.Current.Unpin(this);
            }
            else if (ApplicationService.PageCache.TryGetValue(targetType, out Page cachedPage))
            {
                _ = cachedPage.Unpin(this);
            }
            else
            {
                // A page type that is neither the radio page nor cached leaves selection and the
                // drag region unchanged.
                return;
            }
        }
        else
        {
            if (!ApplicationService.PageCache.TryGetValue(targetType, out Page cachedPage))
                return;

            ServicePanel.Visibility = Visibility.Visible;
            ServiceFrame.Visibility = Visibility.Visible;
            ServiceFrame.Content = cachedPage;
        }

        if (targetType == typeof(WindowPageView))
        {
            WindowNavItem.IsSelected = !isFooter;
        }
        else if (targetType == typeof(RadioPageView))
        {
            RadioNavItem.IsSelected = !isFooter;
        }
        else if (targetType == typeof(FavoritePageView))
        {
            FavoriteNavItem.IsSelected = !isFooter;
        }
        else if (targetType == typeof(HistoryPageView))
        {
            HistoryNavItem.IsSelected = !isFooter;
        }
        else if (targetType == typeof(Subscribe.YoutubePageView))
        {
            // For service pages the domain flag takes the isFooter value, so
            // SetServiceItemsEnabled skips that item while it is unpinned.
            domainSessions[DomainType.YouTube] = isFooter;
            UpdateServiceNavigation(DomainType.YouTube, !isFooter);
        }
        else if (targetType == typeof(Subscribe.TwitchPageView))
        {
            domainSessions[DomainType.Twitch] = isFooter;
            UpdateServiceNavigation(DomainType.Twitch, !isFooter);
        }
        else if (targetType == typeof(Subscribe.DailymotionPageView))
        {
            domainSessions[DomainType.Dailymotion] = isFooter;
            UpdateServiceNavigation(DomainType.Dailymotion, !isFooter);
        }

        await UpdateDragRegion();
    }

    private void ClearNavigationSelection()
    {
        ApplicationNav.SelectedItem = null;
    }

    private void RestoreWindow()
    {
        WindowHelper.appWindow.Show();
        WindowHelper.Focus();
    }
    #endregion

    #region listener-interno
    /// <summary>
    /// The event is marked handled before the shortcut runs, so no other handler acts on the same
    /// key press.
    /// </summary>
    private async void ShortcutAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        args.Handled = true;
        await ApplicationService.ExecuteShortcut();
    }

    /// <summary>
    /// A key that forms a valid shortcut is consumed here, in the preview phase, before the focused
    /// control can react to it.
    /// </summary>
    private void MainPage_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
    {
        string keys = ShortcutsUtil.KeyString(e.Key);
        if (ApplicationService.Shortcuts?.IsShortcutValid(keys) == true)
        {
            e.Handled = true;
            ApplicationService.Shortcuts.InvokeAction(keys, e);
        }
    }

    private void OnThemeChanged(object sender, ElementTheme theme)
    {
        ChangeAppTheme = theme;
    }

    /// <summary>
    /// The domain string must match a DomainType name exactly, for example YouTube; any other
    /// string is ignored. The indexer adds a missing domain or overwrites the existing flag.
    /// </summary>
    private void OnSessionChanged(bool isLogged, string domain)
    {
        if (Enum.TryParse(domain, out DomainType domainType))
            domainSessions[domainType] = isLogged;
    }

    /// <summary>
    /// Reconnect and noOpen also bring the window forward; init only shows the ready message, and
    /// any other value reports the application as not integrated.
    /// </summary>
    private void handleSchemeAvailable(object sender, BrdMessageEnum message)
    {
        if (message == BrdMessageEnum.reconnect)
        {
            handleFocusMainWindow();
            this.handleInfoBar(AdaptiveInfoBar.ApplicationReady.Localize());
        }
        else if (message == BrdMessageEnum.noOpen)
        {
            handleFocusMainWindow();
            this.handleInfoBar(AdaptiveInfoBar.FileLocationUnavailable.Localize());
        }
        else if (message == BrdMessageEnum.init)
        {
            this.handleInfoBar(AdaptiveInfoBar.ApplicationReady.Localize());
        }
        else
        {
            this.handleInfoBar(AdaptiveInfoBar.ApplicationNotIntegrated.Localize());
        }
    }

    /// <summary>
    /// The item update runs without being awaited; the warning appears only when the connection is
    /// lost and the caller asks for a message.
    /// </summary>
    private void OnConnectionChanged(bool isConnected, bool showMessage)
    {
        SetServiceItemsEnabled(isConnected);

        if (!isConnected && showMessage)
            handleExtensionInfoBar(AdaptiveInfoBar.ApplicationNotIntegrated.Localize());
    }

    private void OnSchemeMessage(string message)
    {
        // a second start hands over the address it was started with: the hub opens it
        if (Uri.TryCreate(message, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            ((uMainPageControl)this).handleNewVideo(message);
        // a dependency command (dependencyupdater?install?… or …?backend?…) goes to the dependency updater
        else if (message.Trim().StartsWith(CommandModel.Scheme + "?", StringComparison.OrdinalIgnoreCase))
            DispatcherQueue.TryEnqueue(() => _ = ApplicationService.DependencyUpdater.ExecuteUserCommand(message));
        else
            DispatcherQueue.TryEnqueue(() => handleInfoBar(message));
    }
    #endregion

    #region title-bar
    /// <summary>
    /// On first layout the drag rectangles are set directly, without the check that the content
    /// extends into the title bar.
    /// </summary>
    private async void AppTitleBar_Loaded(object sender, RoutedEventArgs e)
    {
        if (AppWindowTitleBar.IsCustomizationSupported())
            await SetDragRegionAsync(WindowHelper.appWindow);
    }

    private async void AppTitleBar_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        await UpdateDragRegion();
    }

    /// <summary>
    /// Errors are swallowed, so a failed layout read never breaks the callers that await this after
    /// navigation.
    /// </summary>
    public async Task UpdateDragRegion()
    {
        try
        {
            if (AppWindowTitleBar.IsCustomizationSupported()
                && WindowHelper.appWindow.TitleBar?.ExtendsContentIntoTitleBar == true)
            {
                await SetDragRegionAsync(WindowHelper.appWindow);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Builds two drag rectangles in physical pixels. With a scale of 1.5 and the service panel
    /// visible, the left one starts at 48 × 1.5 = 72 and is 320 × 1.5 = 480 wide; with the panel
    /// collapsed its width is 0.
    /// </summary>
    private async Task SetDragRegionAsync(AppWindow appWindow)
    {
        if (!AppWindowTitleBar.IsCustomizationSupported() || !appWindow.TitleBar.ExtendsContentIntoTitleBar)
            return;

        // The scale is read before the wait, the widths and heights after it, so those come from
        // the layout as it stands half a second later.
        double scaleAdjustment = WindowHelper.GetScaleAdjustmentHeight();
        List<RectInt32> dragRects = new();

        await Task.Delay(500);

        int leftPadding = 48;
        double leftWidth = 0;
        if (ServiceFrame.Visibility != Visibility.Collapsed)
            leftWidth = 320;

        RectInt32 dragRectLeft;
        dragRectLeft.Width = (int)(leftWidth * scaleAdjustment);
        dragRectLeft.X = (int)(leftPadding * scaleAdjustment);
        dragRectLeft.Height = (int)(AppTitleBar.ActualHeight * scaleAdjustment);
        // Both rectangles start 3 pixels down, unscaled, and are as tall as the scaled title bar.
        dragRectLeft.Y = 3;
        dragRects.Add(dragRectLeft);

        double rightPaddingX = 0;
        double rightPaddingWidth = 0;

        // With the home page shown, the right rectangle starts where the tabs end: tabs 600 wide
        // on a 1000 wide title bar give X = 400, or 600 after scaling. Other pages start it after
        // the title column plus the 48 left padding.
        if (ProjectPage.Content is HomePageView homePageView)
        {
            rightPaddingWidth = DragColumn.ActualWidth;
            rightPaddingX = Math.Abs(homePageView.TabsActualWidth - AppTitleBar.ActualWidth);
        }
        else
        {
            rightPaddingWidth = DragColumn.ActualWidth;
            rightPaddingX = TitleColumn.ActualWidth + leftPadding;
        }

        RectInt32 dragRectRight;
        dragRectRight.Width = (int)(rightPaddingWidth * scaleAdjustment);
        dragRectRight.X = (int)(rightPaddingX * scaleAdjustment);
        dragRectRight.Height = (int)(AppTitleBar.ActualHeight * scaleAdjustment);
        dragRectRight.Y = 3;
        dragRects.Add(dragRectRight);

        RectInt32[] dragRectsArray = dragRects.ToArray();

        appWindow.TitleBar?.SetDragRectangles(dragRectsArray);
    }
    #endregion


    public void handleMinimizeConsuption(bool value)
    {
        WindowHelper.appWindow.IsShownInSwitchers = !value;
        ApplicationService.Consumption_Service.MinimizeConsumption = !value;
    }

    /// <summary>
    /// Shows the window, waits 250 ms, switches to the hub, then waits 500 ms before opening the
    /// address in a new tab.
    /// </summary>
    void uMainPageControl.handleNewVideo(string urlData)
    {
        DispatcherQueue.TryEnqueue(async () =>
        {
            RestoreWindow();
            await Task.Delay(250);

            HomeNavItem.IsEnabled = true;
            NavigateTo("${navigation.item.hub}", HomeNavItem, false);
            await Task.Delay(500);

            // If no home page is cached, one is built with the address as its constructor argument
            // and cached, and no tab is created here.
            if (!ApplicationService.PageCache.TryGetValue(typeof(HomePageView), out Page homePage))
            {
                homePage = (Page)Activator.CreateInstance(typeof(HomePageView), urlData);
                ApplicationService.PageCache.Add(typeof(HomePageView), homePage);
                return;
            }

            var currentHome = HomePageView.Current;
            if (currentHome != null)
                await currentHome.OnCreateNewTab(urlData);
        });
    }

    public void handleWebCatalog(string urlCatalog)
    {
        DispatcherQueue.TryEnqueue(async () =>
        {
            await new SubscriptionImporter(new Uri(urlCatalog)).ImportAsync(null, null);
        });
    }

    /// <summary>
    /// Follows the same steps as handleNewVideo with the service's login address; a service type
    /// with no login address stops after the window is restored.
    /// </summary>
    public void handleLoginPage(ServicesEnum servicetype)
    {
        DispatcherQueue.TryEnqueue(async () =>
        {
            RestoreWindow();
            await Task.Delay(250);

            string loginUrl = ServiceUtil.LoginPageByServiceType(servicetype);
            if (loginUrl == null)
                return;

            HomeNavItem.IsEnabled = true;
            NavigateTo("${navigation.item.hub}", HomeNavItem, false);
            await Task.Delay(500);

            if (!ApplicationService.PageCache.TryGetValue(typeof(HomePageView), out Page homePage))
            {
                homePage = (Page)Activator.CreateInstance(typeof(HomePageView), loginUrl);
                ApplicationService.PageCache.Add(typeof(HomePageView), homePage);
                return;
            }

            var currentHome = HomePageView.Current;
            if (currentHome != null)
                await currentHome.OnCreateNewTab(loginUrl);
        });
    }

    public void handleFocusMainWindow()
    {
        WindowHelper.Focus();
        WindowHelper.appWindow.Show();
    }

    void uMainPageControl.handleWindowFocus()
    {
        var myWindow = App.MainWindow;
        myWindow.Activate();
        WindowHelper.appWindow.Show();
    }

    /// <summary>
    /// With status true a new instance is created, but TryAdd keeps an already cached one and the
    /// new instance is dropped. With false the cached page's session is cleared, keeping its
    /// session, and the page leaves the cache.
    /// </summary>
    void uMainPageControl.handleUnpinOffCanvas(bool status, Type targetType)
    {
        if (status == true)
        {
            var targetPageInstance = (Page)Activator.CreateInstance(targetType);

            ApplicationService.PageCache.TryAdd(targetType, targetPageInstance);
        }
        else
        {
            if (ApplicationService.PageCache.TryGetValue(targetType, out Page pageInstance))
            {
                if (pageInstance is ProviderType pageTarged)
                {
                    pageTarged.ClearSession(true);
                    ApplicationService.PageCache[targetType] = null;
                    ApplicationService.PageCache.Remove(targetType);
                }
            }
        }
    }
    
    /// <summary>
    /// The bar cannot be closed by the user; only the action button hides it and starts the
    /// reconnect. Every call replaces the button with a new one that has its own handler.
    /// </summary>
    public void handleExtensionInfoBar(string message, string title = "dorvaTor Player")
    {
        this.ExtensionInfoBar.IsOpen = true;
        this.ExtensionInfoBar.Severity = InfoBarSeverity.Warning;
        this.ExtensionInfoBar.Message = message;
        this.ExtensionInfoBar.Title = title;
        this.ExtensionInfoBar.IsClosable = false;
        this.ExtensionInfoBar.ActionButton = new Button()
        {
            Content = AdaptiveInfoBar.Resume.Localize()
        };
        this.ExtensionInfoBar.ActionButton.Click += ExtensionInfoBarListener;
    }
    
    /// <summary>
    /// Same message setup as the extension bar, but closability is left as it is and the button
    /// only hides the bar.
    /// </summary>
    public void handleInfoBar(string message, string title = "dorvaTor Player")
    {
        this.AppInfoBar.IsOpen = true;
        this.AppInfoBar.Severity = InfoBarSeverity.Warning;
        this.AppInfoBar.Message = message;
        this.AppInfoBar.Title = title;
        this.AppInfoBar.ActionButton = new Button()
        {
            Content = AdaptiveInfoBar.Resume.Localize()
        };
        this.AppInfoBar.ActionButton.Click += InfoBarListener;
    }
}
