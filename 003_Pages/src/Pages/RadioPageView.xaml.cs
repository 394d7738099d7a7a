/*
 * Hosts a WebView2 player page that loads the first start URL from its metadata and runs the
 * metadata's patch scripts at several points in the page lifecycle. Playback controls work by
 * running scripts in the page. OnLoad creates the web view, and WebVideo_CoreWebView2Initialized
 * then attaches every CoreWebView2 handler. Those handlers share three flags: WebProgressStatus
 * stops the frame and response patch triggers once it is FINISHED, _webHasContent limits
 * title-change patching to the first title of a document, and _isWebFirstLoad keeps OnRefresh idle
 * until OnStop has run. OnStop and Dispose blank the page and reset these flags.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using rallaLio.Models;

using Windows.UI;

using Color = Windows.UI.Color;
using System.Threading.Tasks;
using rallaLio.Enums;
using Microsoft.UI;
using Microsoft.UI.Input;
using System.Globalization;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using System.Collections.ObjectModel;
using System.Threading;
using dorvaTor;
using rallaLio.DataTemplates;
using rallaLio.ExtensionMethods;
using rallaLio.Navigation;
using rallaLio.Services;
using uplayer.src.Interfaces;

namespace rallaLio.Pages;

public sealed partial class RadioPageView : Page, IMusicPlayerDialog, IDisposable
{
    /// <summary>
    /// Receives address changes, favorite refreshes, search requests and playing or paused
    /// notifications from this page.
    /// </summary>
    private readonly IParentPage _parentPage;
    private VideoMetadataModel _currMetadata;
    /// <summary>
    /// Stays null until OnLoad creates it; once set it is never cleared, so later Loaded events
    /// return early.
    /// </summary>
    private WebView2? _webVideo;
    /// <summary>
    /// A new flyout is built on every context-menu request; HasContextmenuOpened reads its IsOpen.
    /// </summary>
    private CommandBarFlyout? _webContextMenu;
    private readonly string _RADIO_URL = "https://www.google.com";
    /// <summary>
    /// Once FINISHED, FrameNavigationCompleted and WebResourceResponseReceived stop running the
    /// patch scripts. OnStop sets it to FINISHED and Dispose sets it back to UNDEFINED.
    /// </summary>
    private ProgressEnum _webProgressStatus;
    /// <summary>
    /// True from construction and after Dispose; OnStop clears it, and only after that does
    /// OnRefresh search again.
    /// </summary>
    private bool _isWebFirstLoad;
    /// <summary>
    /// Set after the first title change of a document is patched, so later title changes skip
    /// patching. _webDispose clears it so the next document is patched again.
    /// </summary>
    private bool _webHasContent;
    private readonly string _FAVERROR_RADIONAME = "Couldn't add to your Favorites because this radio doesn't work properly.";

    public VideoMetadataModel METADATA
    {
        get => _currMetadata;
        set => _currMetadata = value;
    }

    /// <summary>
    /// The getter uses the null-forgiving operator, but the field can still be null at runtime, so
    /// callers keep their own null checks.
    /// </summary>
    private WebView2 WebVideo
    {
        get => _webVideo!;
        set => _webVideo = value;
    }

    private ProgressEnum WebProgressStatus
    {
        get => _webProgressStatus;
        set => _webProgressStatus = value;
    }

    /// <summary>
    /// Refers to the most recently constructed page; it is assigned in the constructor and not
    /// cleared anywhere in this class.
    /// </summary>
    public static RadioPageView Current { get; private set; }

    public RadioPageView(VideoMetadataModel _data, IParentPage _parentPage, FavoriteModel FavoriteModel, string editMode, MainView MainView, CancellationTokenSource _cancelToken, MainEvent _playEvent)
    {
        InitializeComponent();
        Current = this;

        this._parentPage = _parentPage;
        METADATA = _data;
        _isWebFirstLoad = true;
        _webHasContent = false;

        this.Info = new NavigationInfo();
        this.SelectedFilters = new ObservableCollection<RadioFilterModel>();
        // Removing the handler before adding it keeps it attached only once.
        this.SelectedFilters.CollectionChanged -= this.SelectedFilters_CollectionChanged;
        this.SelectedFilters.CollectionChanged += this.SelectedFilters_CollectionChanged;

        this.LVFilters.ItemsSource = this.SelectedFilters;

        this.FavoriteModel = FavoriteModel;
        this.editMode = editMode;
        this.MainEvent = _playEvent;
        this.MainView = MainView;
        this.CancelToken = _cancelToken;
    }

    //events
    private async void OnLoad(object sender, RoutedEventArgs e)
    {
        // A second Loaded event does not create another web view, and without metadata there is no
        // URL to load.
        if (WebVideo != null || METADATA == null)
        {
            return;
        }

        // Only the first start URL is used; an empty START_URLS array would throw here.
        string _url = METADATA.START_URLS[0];

        WebVideo = new WebView2();
        // The handler is attached before EnsureCoreWebView2Async, so the core's events get wired
        // when initialization completes.
        WebVideo.CoreWebView2Initialized -= WebVideo_CoreWebView2Initialized;
        WebVideo.CoreWebView2Initialized += WebVideo_CoreWebView2Initialized;

        WebVideo.IsDoubleTapEnabled = false;
        WebVideo.IsRightTapEnabled = false;
        WebVideo.DefaultBackgroundColor = Color.FromArgb(255, 45, 45, 45);

        WebContainer.Children.Add(WebVideo);
        // Source is assigned only after the core is ready, so the first navigation runs on an
        // initialized core.
        await WebVideo.EnsureCoreWebView2Async();

        // A start URL that is not absolute is ignored: the view stays empty and focus is not
        // moved.
        if (Uri.TryCreate(_url, UriKind.Absolute, out Uri? newUri))
        {
            WebVideo.Source = newUri;
            Focus(FocusState.Programmatic);
        }
    }

    private void WebVideo_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args)
    {
        WebVideo = sender;

        // Forwards key presses to the window handler so app shortcuts keep working while the web
        // view has focus; _webDispose removes this subscription.
        WebVideo.KeyDown += MainWindow.Window_KeyDown;

        WebVideo.CoreWebView2.DocumentTitleChanged += async (CoreWebView2 _, object _) =>
        {
            if (_webHasContent)
            {
                return;
            }

            await WebPatch();
            _webHasContent = true;
        };

        // In-page history changes, such as script-driven navigation, patch again and mark the
        // progress FINISHED.
        WebVideo.CoreWebView2.HistoryChanged += async (CoreWebView2 _, object _) =>
        {
            await WebPatch();
            WebProgressStatus = ProgressEnum.FINISHED;
        };

        // A failed navigation neither reports an address nor patches.
        WebVideo.CoreWebView2.NavigationCompleted += async (CoreWebView2 _sender, CoreWebView2NavigationCompletedEventArgs args) =>
        {
            if (!args.IsSuccess)
            {
                return;
            }

            // Only while NAVIGATION.SOURCE still equals this literal is the real address reported
            // to the parent and stored; after that, later completions skip this branch.
            if (METADATA.NAVIGATION.SOURCE == "[NAVIGATION_SOURCE]")
            {
                string source = _sender.Source;
                _parentPage.ChangeAddress(source);
                METADATA.NAVIGATION.SOURCE = source;
            }

            // Passing null lets _webSearch choose the query. For YouTube, a null query stops at
            // its null check.
            _webSearch(null);
            await WebPatch();
        };

        WebVideo.CoreWebView2.FrameNavigationCompleted += async (CoreWebView2 _, CoreWebView2NavigationCompletedEventArgs _) =>
        {
            if (WebProgressStatus == ProgressEnum.FINISHED)
            {
                return;
            }

            await WebPatch();
        };

        WebVideo.CoreWebView2.WebResourceResponseReceived += async (CoreWebView2 _, CoreWebView2WebResourceResponseReceivedEventArgs args) =>
        {
            if (WebProgressStatus == ProgressEnum.FINISHED)
            {
                return;
            }

            string uri = args.Request.Uri;

            // The first response whose URI matches any of these patterns patches once and sets
            // FINISHED, which also ends patching from frame completions.
            if (string.Equals(uri, "[PATCH_TRIGGER_URL]")
                || uri.Contains("[PATCH_TRIGGER_1]")
                || uri.Contains("[PATCH_TRIGGER_2]")
                || uri.Contains("[PATCH_TRIGGER_3]")
                || uri.Contains("[PATCH_TRIGGER_4]"))
            {
                await WebPatch();
                WebProgressStatus = ProgressEnum.FINISHED;
            }
        };

        WebVideo.CoreWebView2.WebMessageReceived += async (CoreWebView2 _, CoreWebView2WebMessageReceivedEventArgs args) =>
        {
            string source = args.Source;

            // Messages with a non-absolute source, or from any host other than the expected one,
            // are dropped.
            if (!Uri.TryCreate(source, UriKind.Absolute, out Uri? sourceUri))
            {
                return;
            }

            if (!string.Equals(sourceUri.Host, "[MESSAGE_HOST]"))
            {
                return;
            }

            string message = args.TryGetWebMessageAsString();
            // Stripping the prefix and suffix leaves the bare URL carried in the message.
            string url = message.Replace("[MESSAGE_PREFIX]", "");
            url = url.Replace("[MESSAGE_SUFFIX]", "");
            METADATA.App = _FAVERROR_RADIONAME + url;
            FavoriteModel? favorite = null;

            // Favorites are looked up by playlist id only for YouTube, so other services reach the
            // null check below with favorite still null.
            if (METADATA.VideoItemChannel.Service == Enums.ServicesEnum.YOUTUBE)
            {
                favorite = ApplicationService.YouTubeFavorites.GetValueOrDefault(url.GetPlaylistIdFromFullUrl());
            }

            // When the stripped URL equals the sender's own address, it is searched directly and
            // favorites are left alone.
            if (string.Equals(source, url))
            {
                _webSearch(url);
                return;
            }

            if (favorite == null)
            {
                return;
            }

            // Only a URL that maps to a known favorite updates the navigator favorite, refreshes
            // the parent's list and triggers a search.
            METADATA.NavigatorFavorite = favorite;
            _parentPage.RefreshFavorites();
            _webSearch(url);
        };

        WebVideo.CoreWebView2.PermissionRequested += (CoreWebView2 _, CoreWebView2PermissionRequestedEventArgs args) =>
        {
            // Every permission request is answered with the Default state and marked handled, so
            // WebView2 shows no prompt of its own.
            args.State = CoreWebView2PermissionState.Default;
            args.Handled = true;
        };

        WebVideo.CoreWebView2.DownloadStarting += (CoreWebView2 _, CoreWebView2DownloadStartingEventArgs e) =>
        {
            e.Cancel = true;
        };

        // Any address change away from CURRENT_RADIO_URL navigates straight back, which keeps the
        // view on the current radio.
        WebVideo.CoreWebView2.SourceChanged += (CoreWebView2 _, CoreWebView2SourceChangedEventArgs _) =>
        {
            if (WebVideo.CoreWebView2.Source != _currMetadata.CURRENT_RADIO_URL)
            {
                WebVideo.CoreWebView2.Navigate(_currMetadata.CURRENT_RADIO_URL);
            }
        };

        WebVideo.CoreWebView2.NewWindowRequested += async (CoreWebView2 _, CoreWebView2NewWindowRequestedEventArgs args) =>
        {   //escutando por nova guia
            args.Handled = true;
            // New windows are always suppressed. Only when no popup is open does the view follow
            // the link of the focused element.
            if ((VisualTreeHelper.GetOpenPopupsForXamlRoot(WebVideo.XamlRoot)).Count == 0)
            {
                try
                {
                    // ExecuteScriptAsync returns JSON, so an href arrives as a quoted string and a
                    // missing href as null; deserializing yields a string or null.
                    string redirection = JsonConvert.DeserializeObject<string>(await WebVideo.ExecuteScriptAsync("document.activeElement.href"));
                    if (redirection != null && Uri.TryCreate(redirection, UriKind.Absolute, out Uri? newUri))
                    {
                        WebVideo.CoreWebView2.Navigate(newUri.ToString());
                    }
                }
                catch (Exception){}
                finally
                {
                    // Progress becomes FINISHED whether or not a navigation happened.
                    WebProgressStatus = ProgressEnum.FINISHED;
                }
            }
        };

        WebVideo.CoreWebView2.ContextMenuRequested += (CoreWebView2 _, CoreWebView2ContextMenuRequestedEventArgs args) =>
        {
            // The deferral makes WebView2 wait for SelectedCommandId. It is completed when the
            // flyout closes, on an error, or at once when the menu is empty.
            var deferral = args.GetDeferral();

            _webContextMenu = new CommandBarFlyout {
                Placement = FlyoutPlacementMode.TopEdgeAlignedLeft,
                XamlRoot = this.XamlRoot
            };

            args.Handled = true;
            var IsMenuEmpty = true;

            // A menu that has no items, or only separators, counts as empty and shows nothing.
            foreach (var menuItem in args.MenuItems)
            {
                if (menuItem.Kind != CoreWebView2ContextMenuItemKind.Separator)
                {
                    IsMenuEmpty = false;
                    break;
                }
            }

            if (!IsMenuEmpty)
            {
                _webContextMenu.Closed += (object _, object _) =>
                {
                    deferral.Complete();
                };

                try
                {
                    _webAddContextMenuItems(args, args.MenuItems, _webContextMenu);

                    _webContextMenu.ShowAt(WebVideo);
                }
                catch (Exception e)
                {
                    MainWindow.Log(e.ToString());
                    deferral.Complete();
                    // When building or showing the flyout fails, the error is logged, the deferral
                    // is released and loading in the page is stopped.
                    WebVideo.CoreWebView2.Stop();
                }
            }
            else{
                deferral.Complete(); 
            }
        };
    }

    /// <summary>
    /// Adds one AppBarButton per non-separator item in list order. Separators are dropped, and only
    /// the items in this list are walked, not any nested ones.
    /// </summary>
    private void _webAddContextMenuItems(CoreWebView2ContextMenuRequestedEventArgs args, IList<CoreWebView2ContextMenuItem> _items, CommandBarFlyout _context)
    {
        foreach (var item in _items)
        {
            if (item.Kind != CoreWebView2ContextMenuItemKind.Separator)
            {   
                var button = new AppBarButton {
                    Label = item.Label
                };

                button.Click += (object sender, RoutedEventArgs e) =>
                {
                    // The command id is set before Hide because hiding raises Closed, which
                    // completes the deferral, and WebView2 then runs the chosen command.
                    args.SelectedCommandId = item.CommandId;
                    _context.Hide();
                };

                _context.SecondaryCommands.Add(button);
            }
        }
    }

    /// <summary>
    /// Runs each non-empty PATCH_SCRIPTS entry in array order and awaits each one before the next.
    /// It then runs the _RADIO_URL value through ExecuteScriptAsync as a final call.
    /// </summary>
    private async Task WebPatch()
    {
        if (WebVideo == null)
        {
            return;
        }

        string[] array = METADATA.PATCH_SCRIPTS;

        for (var i = 0; i < array.Length; i++)
        {
            string element = array[i];
            if (string.IsNullOrEmpty(element))
            {
                continue;
            }

            await WebVideo.CoreWebView2?.ExecuteScriptAsync(element);
        }

        await WebVideo.CoreWebView2?.ExecuteScriptAsync(_RADIO_URL);
    }

    /// <summary>
    /// Unhooks key forwarding, empties the context menu and resets the content flag, then loads an
    /// empty document. The WebView2 instance is kept, so OnLoad will not create a new one.
    /// </summary>
    private void _webDispose()
    {
        if (WebVideo == null)
        {
            return;
        }

        WebVideo.KeyDown -= MainWindow.Window_KeyDown;

        if (_webContextMenu != null) {
            _webContextMenu.SecondaryCommands.Clear();
        }

        _webHasContent = false;
        WebVideo.NavigateToString(""); 
    }

    /// <summary>
    /// Chooses the query by service: YouTube keeps the caller's query, RADIO uses CURRENT_RADIO_URL
    /// and WEB uses CURRENT_RADIO_STATION. A disabled channel, any other service or a null query
    /// ends without a search.
    /// </summary>
    private async void _webSearch(string _query = null)
    {
        switch (METADATA.VideoItemChannel.Service)
        {
            case Enums.ServicesEnum.YOUTUBE:
                if (METADATA.VideoItemChannel.STATE != ServiceStateEnum.ENABLED)
                {
                    return;
                }
                break;

            case Enums.ServicesEnum.RADIO:
                if (METADATA.CURRENT_RADIO_URL == null || METADATA.VideoItemChannel.STATE != ServiceStateEnum.ENABLED)
                {
                    return;
                }
                _query = METADATA.CURRENT_RADIO_URL;
                break;

            case Enums.ServicesEnum.WEB:
                if (METADATA.VideoItemChannel.STATE != ServiceStateEnum.ENABLED)
                {
                    return;
                }
                _query = METADATA.CURRENT_RADIO_STATION;
                break;

            default:
                return;
        }

        if (_query == null)
        {
            return;
        }

        await _parentPage.SearchAsync(_query, METADATA.VideoItemChannel.Service);
    }

    /// <summary>
    /// Returns silently if the channel is disabled or the core is not ready. The parent is told
    /// about playback only when the script completes without throwing.
    /// </summary>
    public async void OnPlay()
    {
        if (METADATA.VideoItemChannel.STATE != ServiceStateEnum.ENABLED)
        {
            return;
        }

        if (WebVideo == null || WebVideo.CoreWebView2 == null)
        {
            return;
        }

        try
        {
            if (METADATA.VideoItemChannel.Service == Enums.ServicesEnum.YOUTUBE)
            {
                await WebVideo.CoreWebView2.ExecuteScriptAsync("[YOUTUBE_PLAY_SCRIPT]");
            }
            else
            {
                await WebVideo.CoreWebView2.ExecuteScriptAsync("[MEDIA_PLAY_SCRIPT]");
            }

            _parentPage.OnPlaying();
        }
        catch (Exception) {}
    }

    /// <summary>
    /// Follows the same guards as OnPlay, and OnPaused is reached only after the pause script
    /// succeeds.
    /// </summary>
    public async void OnPause()
    {
        if (METADATA.VideoItemChannel.STATE != ServiceStateEnum.ENABLED)
        {
            return;
        }

        if (WebVideo == null || WebVideo.CoreWebView2 == null)
        {
            return;
        }

        try
        {
            if (METADATA.VideoItemChannel.Service == Enums.ServicesEnum.YOUTUBE)
            {
                await WebVideo.CoreWebView2.ExecuteScriptAsync("[YOUTUBE_PAUSE_SCRIPT]");
            }
            else
            {
                await WebVideo.CoreWebView2.ExecuteScriptAsync("[MEDIA_PAUSE_SCRIPT]");
            }

            _parentPage.OnPaused();
        }
        catch (Exception) {}
    }

    public async void OnVolume(double _value)
    {
        if (METADATA.VideoItemChannel.STATE != ServiceStateEnum.ENABLED)
        {
            return;
        }

        if (WebVideo == null || WebVideo.CoreWebView2 == null)
        {
            return;
        }

        try
        {
            if (METADATA.VideoItemChannel.Service == Enums.ServicesEnum.YOUTUBE)
            {
                // YouTube gets a truncated integer: for example, 57.8 becomes 57.
                int volume = (int)_value;
                await WebVideo.CoreWebView2.ExecuteScriptAsync($"[YOUTUBE_VOLUME_START]{volume}[YOUTUBE_VOLUME_END]");
            }
            else
            {
                // Other services get a fraction: 57.8 becomes 0.578. It is formatted with the
                // invariant culture, so the decimal separator is a dot on every locale.
                double volume = _value / 100;
                await WebVideo.CoreWebView2.ExecuteScriptAsync("[MEDIA_VOLUME_START]" + volume.ToString(CultureInfo.InvariantCulture) + "[MEDIA_VOLUME_END]");
            }
        }
        catch (Exception) {}
    }

    public async void OnSkipTime(bool _forward)
    {
        // Seeking is supported only for YouTube; every other service returns here.
        if (METADATA.VideoItemChannel.Service != Enums.ServicesEnum.YOUTUBE)
        {
            return;
        }

        if (METADATA.VideoItemChannel.STATE != ServiceStateEnum.ENABLED)
        {
            return;
        }

        if (WebVideo == null || WebVideo.CoreWebView2 == null)
        {
            return;
        }

        if (_forward)
        {
            await WebVideo.CoreWebView2.ExecuteScriptAsync("[SKIP_FORWARD_SCRIPT]");
        }
        else
        {
            await WebVideo.CoreWebView2.ExecuteScriptAsync("[SKIP_BACKWARD_SCRIPT]");
        }
    }

    /// <summary>
    /// Blanks the page, clears the first-load flag so OnRefresh searches again, and sets FINISHED
    /// so frame and response events stop patching.
    /// </summary>
    public void OnStop()
    {
        _webDispose();
        _isWebFirstLoad = false;
        WebProgressStatus = ProgressEnum.FINISHED;
    }

    public void OnRefresh()    
    {
        // Refresh does nothing until OnStop has run at least once.
        if (_isWebFirstLoad)
        {
            return;
        }
        
        _webSearch();
    }

    public bool HasContextmenuOpened()
    {
        return _webContextMenu != null && _webContextMenu.IsOpen;
    }

    /// <summary>
    /// Detaches the filter handler and blanks the page. Progress returns to UNDEFINED and the
    /// first-load flag is set again, so OnRefresh is ignored until the next OnStop.
    /// </summary>
    public void Dispose()
    {
        this.SelectedFilters.CollectionChanged -= this.SelectedFilters_CollectionChanged;
        _webDispose();
        _webProgressStatus = ProgressEnum.UNDEFINED;
        _isWebFirstLoad = true;
    }
}
