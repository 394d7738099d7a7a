/*
 * Drives the media player of the selected ViewLifeTime from one WinUI page and resizes the host
 * window between two sizes. The constructor stores the window helper, the default size and the
 * initial item, which is also the only starting entry of DataSource. Button clicks pass a Tag
 * string that picks a player call or the window toggle. The isToggleFullScreen flag and
 * DefaultWindowSize are shared by the click handler, toggleFullScreen and Page_Closed, so the
 * window can always be returned to its default size. Radio paging and search-source changes are
 * queued on the DispatcherQueue and passed to RadioBrowserMngr only when the selected service is
 * RADIO.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using rallaLio.Enums;
using rallaLio.Extensions;
using rallaLio.Managers;
using Windows.Graphics;

namespace rallaLio.Pages
{
    public sealed partial class ControllerPage : Page
    {
        /// <summary>
        /// Starts with only the constructor's ViewLifeTime; ListView_ItemClick can later select any
        /// ViewLifeTime item that is clicked.
        /// </summary>
        public ObservableCollection<ViewLifeTime> DataSource { get; }

        private ViewLifeTime viewLifeTimeSelected { get; set; }

        /// <summary>
        /// The setter only stores the value and raises no change notification, so bound views are
        /// not refreshed by it.
        /// </summary>
        public ViewLifeTime ViewLifeTimeSelected {
            get { return this.viewLifeTimeSelected; }
            set { this.viewLifeTimeSelected = value; }
        }

        /// <summary>
        /// InitializeComponent runs first so XAML elements such as btnToggleFullScreenIcon exist
        /// before any handler uses them.
        /// </summary>
        public ControllerPage(WindowExt windowHelper, ViewLifeTime viewLifeTime, SizeInt32 defaultWindowSize) {
            this.InitializeComponent();

            this.DefaultWindowSize = defaultWindowSize;
            this.viewLifeTimeSelected = viewLifeTime;
            this.DataSource = new ObservableCollection<ViewLifeTime> { viewLifeTime };

            this.windowHelper = windowHelper;
        }

        private void radioPageView_Loaded(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Runs only when the window is toggled, so that toggleFullScreen flips the flag back and
        /// queues a restore of DefaultWindowSize.
        /// </summary>
        public void Page_Closed() {
            if (this.isToggleFullScreen) { this.toggleFullScreen(); }
        }

        private void BtnPlay_Click(object sender, RoutedEventArgs e) {
            this.playPause();
        }

        /// <summary>
        /// The action comes from the Tag of either button type; any other sender, or a null Tag,
        /// returns without doing anything.
        /// </summary>
        private async void btnPlayerAction_Click(object? sender, RoutedEventArgs eventArgs) {
            string? action = null;
            if (sender is Button button) {
                action = (string)button.Tag;
            } else if (sender is AppBarButton appBarButton) {
                action = (string)appBarButton.Tag;
            }
            if (action == null) { return; }

            switch (action) {
                case "PlayPause":
                    // Each player action returns early when nothing is selected; ToggleFullScreen
                    // has no such check because it acts only on the window.
                    if (ViewLifeTimeSelected == null) { return; }
                    if (!ViewLifeTimeSelected.IsPlaying) {
                        ViewLifeTimeSelected.Player.OnPlay();
                    } else {
                        ViewLifeTimeSelected.Player.OnPause();
                    }
                    // The flag is flipped after the player call, so it records the new state:
                    // false leads to OnPlay and then true.
                    ViewLifeTimeSelected.IsPlaying = !ViewLifeTimeSelected.IsPlaying;
                    break;
                case "ToggleMute":
                    if (ViewLifeTimeSelected == null) { return; }
                    // Muting sends 0 straight to the player and leaves Volume unchanged, so
                    // unmuting can send the stored Volume back.
                    if (ViewLifeTimeSelected.IsMuted) {
                        ViewLifeTimeSelected.Player.OnVolume(ViewLifeTimeSelected.Volume);
                    } else {
                        ViewLifeTimeSelected.Player.OnVolume(0);
                    }
                    ViewLifeTimeSelected.IsMuted = !ViewLifeTimeSelected.IsMuted;
                    break;
                case "Next":
                    if (ViewLifeTimeSelected == null) { return; }
                    ViewLifeTimeSelected.Player.OnSkipTime(true);
                    break;
                case "ChangeService":
                    if (ViewLifeTimeSelected == null) { return; }
                    ServicesEnum serviceName = ViewLifeTimeSelected.ServiceName;
                    ViewLifeTimeSelected.Player.OnRefresh();
                    break;
                case "ToggleFullScreen":
                    // Same steps as toggleFullScreen, but here they run at once in the click
                    // handler and are not queued.
                    isToggleFullScreen = !isToggleFullScreen;
                    if (isToggleFullScreen) {
                        windowHelper.SetWindowSize(new SizeInt32(162, 191), true);
                    } else {
                        windowHelper.SetWindowSize(DefaultWindowSize, true);
                    }

                    // The glyph is chosen after the flip, so the toggled state shows
                    // FullScreenMaximize and the default state shows FullScreenMinimize.
                    string symbol = isToggleFullScreen ? Symbols.FullScreenMaximize : Symbols.FullScreenMinimize;
                    btnToggleFullScreenIcon.Glyph = symbol;
                    break;
                default:
                    break;
            }
        }

        private void btnFirst_Click(object? sender, RoutedEventArgs e) {
            // Queued on the UI dispatcher; ServiceTypeSearch is cast to RadioSourceSearchEnum, so
            // it must hold a value of that enum.
            DispatcherQueue.TryEnqueue(() => {
                if (ViewLifeTimeSelected.ServiceName == ServicesEnum.RADIO) {
                    RadioBrowserMngr.ChangeLoadedSearchSource((rallaLio.Enums.RadioSourceSearchEnum)ViewLifeTimeSelected.ServiceTypeSearch);
                }
            });
        }

        private void sld_BufferLength_ValueChanged(object sender, RangeBaseValueChangedEventArgs e) {
        }

        private void EventPlayerPlaybackRate_ValueChanged(object sender, RangeBaseValueChangedEventArgs e) {
        }

        private void FullScreenRoot_PreviewPointerMoved(object sender, PointerRoutedEventArgs e) {

        }

        private void playPause() {
            this.ExecuteMediaPlayerActions(actions: MediaActions.PlayPause);
        }

        /// <summary>
        /// Each call flips the state once, so two calls in a row bring the window back to
        /// DefaultWindowSize.
        /// </summary>
        internal void toggleFullScreen() {
            void action() {
                isToggleFullScreen = !isToggleFullScreen;
                if (isToggleFullScreen) {
                    windowHelper.SetWindowSize(new SizeInt32(162, 191), true);
                } else {
                    windowHelper.SetWindowSize(DefaultWindowSize, true);
                }

                string symbol = isToggleFullScreen ? Symbols.FullScreenMaximize : Symbols.FullScreenMinimize;
                btnToggleFullScreenIcon.Glyph = symbol;
            }
            DispatcherQueue.TryEnqueue(action);
        }

        private void btnLast_Click(object? sender, RoutedEventArgs e) {
            // The lambda is async, so the next page of stations loads without blocking the queued
            // work item.
            DispatcherQueue.TryEnqueue(async () => {

                if (ViewLifeTimeSelected.ServiceName == ServicesEnum.RADIO) {
                    await RadioBrowserMngr.LoadNextPageStationAsync(false);
                }
            });

        }

        private void ListView_ItemClick(object? sender, ItemClickEventArgs e) {
            // Clicked items that are not ViewLifeTime are ignored, so the current selection stays
            // as it was.
            if (e.ClickedItem is ViewLifeTime item) { ViewLifeTimeSelected = item; }
        }

        private void FullScreen_Closed(object? sender, EventArgs e) { returnThumbnail(); }

        private void thumbnailsListView_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
        }

        internal void On_ApplyTheme(ViewLifeTime viewLifeTime) {
        }

        /// <summary>
        /// A read-only view of the toggle flag for callers outside the page.
        /// </summary>
        internal bool IsToggleFullScreen() { return this.isToggleFullScreen; }

        private readonly WindowExt windowHelper;
        private bool isToggleFullScreen = false;
        private SizeInt32 DefaultWindowSize { get; set; }
        private CommandBarFlyout ContextMenuFlyoutCached { get; set; }
        private bool? PropAutoplayEnabled = false;

        /// <summary>
        /// Clears RadioStation and LoadedType in two cases, both needing the RADIO service. First,
        /// the search type is COUNTRY_LIST and a station is set. Second, YouTubeSearch is non-null
        /// and the search type is COUNTRY_LIST or one for which RadioBrowserMngr.IsChildren is
        /// false.
        /// </summary>
        private void returnThumbnail() {
            bool changedParent = rallaLio.Enums.RadioSourceSearchEnum.COUNTRY_LIST == (RadioSourceSearchEnum)ViewLifeTimeSelected.ServiceTypeSearch;
            // Either condition leads to the RADIO check below; for any other service nothing is
            // cleared.
            if ((ViewLifeTimeSelected.RadioStation != null && changedParent) || ViewLifeTimeSelected.YouTubeSearch != null) {

                if (ViewLifeTimeSelected.ServiceName == ServicesEnum.RADIO) {
                    if (changedParent || !RadioBrowserMngr.IsChildren((RadioSourceSearchEnum)ViewLifeTimeSelected.ServiceTypeSearch!)) {
                        ViewLifeTimeSelected.RadioStation = null;
                        ViewLifeTimeSelected.LoadedType = null;
                    }
                }
            }
        }
    }
}
