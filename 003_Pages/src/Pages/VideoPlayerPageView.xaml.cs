/*
 * Hosts one video in a LibVLCSharp player and ties the page's controls to it: seek bar, thumbnail
 * strip, related and series lists, zoom, auto-hide panels, keyboard keys and window activation.
 * METADATA holds the video being shown; choosing a related video replaces it, adds it to
 * mainWindow.History and calls Reload. Page_Loaded sets the title and player options, then runs
 * the init helpers in order. The seek bar value is in seconds and the player time in milliseconds,
 * so TotalTime and TimePerItem are kept in seconds. Dispose releases the player once and stops the
 * page's other operations.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.ComponentModel.Design;
using Windows.ApplicationModel;
using Windows.System;
using Windows.System.Display;
using Windows.UI.Core;
using Google.Apis.YouTube.v3.Data;
using LibVLCSharp.Shared;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Win32;
using rallaLio.Enums;
using rallaLio.Models;
using VirtualKey = global::Windows.System.VirtualKey;
using System.Web;
using Microsoft.Windows.ApplicationModel.Resources;
using rallaLio.Helpers;
using rallaLio.Services;
using rallaLio.Classes;
using dorvaTor;

namespace rallaLio.Pages
{
    public sealed partial class VideoPlayerPageView : Page, IReloadPage, IDisposable
    {
        private readonly MainWindow mainWindow;
        private VideoMetadataModel currentMetadata;
        private DispatcherTimer hideTimer;
        private bool isPlaying = false;
        private DispatcherTimer sliderTimer;
        private bool isDisposed;
        private bool isFullScreen = false;
        private bool isAutoHideOn = false;
        private bool isZoomed = false;
        /// <summary>
        /// The tap handler sets all three to 0.5 before resetting the zoom.
        /// </summary>
        private double zoomX = 0.0, zoomY = 0.0, zoomScale = 0.0;
        private int currentIndex = 1;

        /// <summary>
        /// InitializeComponent runs first so the named controls exist; METADATA must be set here
        /// because Page_Loaded reads it.
        /// </summary>
        public VideoPlayerPageView(VideoMetadataModel metadata, MainWindow window)
        {
            InitializeComponent();
            mainWindow = window;
            METADATA = metadata;
        }
        public VideoMetadataModel METADATA { get; set; }
        public DispatcherTimer AutoHideControl { get; set; }
        private bool IsPanelHidden { get; set; }
        public DispatcherTimer AutoSliderControl { get; set; }
        private double TimePerItem { get; set; }
        private double TotalTime { get; set; }
        private double playbackRate { get; set; }
        /// <summary>
        /// The rate is stored even when no player exists yet; otherwise it goes straight to VLC as
        /// a float.
        /// </summary>
        public double PlaybackRate
        {
            get { return playbackRate; }
            set
            {
                playbackRate = value;
                if (VLCPlayerX != null && VLCPlayerX.MediaPlayer != null)
                {
                    VLCPlayerX.MediaPlayer.SetRate((float)playbackRate);
                }
            }
        }
        /// <summary>
        /// Write-only: the spinner's visibility comes from whether the value equals Loading, so
        /// Done and Failed both give the same result.
        /// </summary>
        private ProgressEnum IsImageLoading
        {
            set => ImageLoadingProgressor.Visibility = ControlVisibleIndex(value == ProgressEnum.Loading);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                HideSubscribeBtn();

                // Both branches can run; the VideoResourceUri branch runs second, so its App text
                // replaces the favourite's title.
                if (METADATA.NavigatorFavorite != null)
                {
                    // The short form is cut to 75 characters, and the full text goes to the
                    // current-information display.
                    ChangeInformationName(mainWindow.TextHelper.Truncate(METADATA.NavigatorFavorite.Title, 75));
                    ChangeCurrentInformation(METADATA.NavigatorFavorite.Title);
                }

                if (METADATA.VideoResourceUri != null)
                {
                    ChangeInformationName(mainWindow.TextHelper.Truncate(METADATA.App, 75));
                    ChangeCurrentInformation(METADATA.App);
                }

                MenuAutoPlay.IsChecked = ApplicationService.AppSettingModel.IsAutoPlay;
                VLCPlayerX.MediaPlayer.EnableHardwareDecoding = ApplicationService.AppSettingModel.IsHardwareAcceleration;

                HideVideoIfAudio();
                PreShowControlUtility();
                InitVideoPlayer();
                InitVideoController();

            }
            catch (Exception)
            {
                IsImageLoading = ProgressEnum.Failed;
                ShowImageLoadError();
                ShowImageReloader();
            }

        }
        private void RelatedVideo_Click(object sender, RoutedEventArgs e)
        {
            METADATA = mainWindow.GetVideoMetadata((sender as Button)?.Tag.ToString());
            mainWindow.History.Add(METADATA);
            this.Reload();
        }
        private void ImageViewer_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // Falls back to the flip view's second item and shows the image viewer in place of the
            // video panel.
            var viewer = (FlipView)sender;
            viewer.SelectedIndex = 1;
            ShowImageViewer(true);
            HideVideoPanel();
            IsImageLoading = ProgressEnum.Done;
        }
        private void ReloadTimer_Tick(object sender, object e)
        {
            try
            {
                Reload();
                IsImageLoading = ProgressEnum.Done;
            }
            catch
            {
                // A failed reload leaves the page in the same error state as a failed load.
                IsImageLoading = ProgressEnum.Failed;
                ShowImageLoadError();
                ShowImageReloader();
            }
        }
        private void SeekBar_ValueChanged(object sender, RangeBaseValueChangedEventArgs e)
        {
            try
            {
                var slider = (Slider)sender;
                // The slider value is in seconds and VLC time is in milliseconds, so 90.5 becomes
                // 90500.
                VLCPlayerX.MediaPlayer.Time = (long)(slider.Value * 1000.0);
                // Duration is in milliseconds and the division is done on whole numbers, so 600500
                // ms gives 600 seconds.
                this.TotalTime = VLCPlayerX.MediaPlayer.Media.Duration / 1000;
                // With 600 seconds and 20 thumbnails, each thumbnail covers 30 seconds.
                this.TimePerItem = TotalTime / ApplicationService.AppSettingModel.TotalThumbnails;
            }
            catch (Exception)
            {
                // ignored
            }
        }
        private void RelatedList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                METADATA = mainWindow.GetVideoMetadata((sender as ListView)?.SelectedValue.ToString());
                mainWindow.History.Add(METADATA);
                this.Reload();
            }
            catch (Exception)
            {
                // ignored
            }
        }
        private async void ThumbnailList_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Yields briefly before reading the list's selected index and value.
            await Task.Delay(5);
            if (sender is not ListView list) return;

            var index = list.SelectedIndex;
            if (list.SelectedValue is not KeyValuePair<string, Uri> item) return;

            var player = VLCPlayerX.MediaPlayer;
            if (player != null && player.IsPlaying)
                player.Pause();

            mainWindow.SetPreviewImage(item.Value);
            Seek(index);
            // With TimePerItem at 30, thumbnail 4 sets the bar to 120, and the value-changed
            // handler moves the player to 120000 ms.
            SeekBar.Value = index * TimePerItem;

            if (player == null) return;
            // Playback resumes after any thumbnail click, even if the player was paused before it.
            if (!player.IsPlaying)
                player.Play();
        }

        private void SeekBar_ManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {
            KeyboardAccelerator_Invoked(null, null);
        }

        private void SeekBar_ManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            // Saves progress under the current video's ID once a drag on the bar ends.
            mainWindow.History.SaveProgress(METADATA.ID);
        }
        private void Player_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // A tap always pauses first; if auto-hide is on, the tap then only turns it off, and
            // otherwise a zoomed view is reset.
            switch (VLCPlayerX.MediaPlayer.IsPlaying)
            {
                case true: OnPause(); break;
            }

            switch (isAutoHideOn)
            {
                case true:
                    IsToggled_ControlAutoHide.IsChecked = isAutoHideOn = false;
                    return;
            }

            switch (isZoomed)
            {
                case true:
                    zoomX = 0.5;
                    zoomY = 0.5;
                    zoomScale = 0.5;

                    // Makes the panels visible again and restarts the auto-hide timer.
                    SetPanelsVisibility(Panels.Visibility = Visibility.Visible);
                    ResetZoom();
                    ApplyZoom(zoomScale);
                    this.AutoHideControl.Start();
                    return;
            }

            // Reached only when auto-hide is off and the view is not zoomed.
            CheckAutoHideControl();
        }
        private void Seek(int index = -1)
        {
            switch (index)
            {
                // Only the default index steps forward, by 8 seconds and only while the time is
                // under the duration; TotalTime is in seconds, so it is scaled to milliseconds to
                // compare.
                case -1 when VLCPlayerX.MediaPlayer.Time < TotalTime * 1000:
                    VLCPlayerX.MediaPlayer.Time += (long)TimeSpan.FromSeconds(8).TotalMilliseconds;
                    break;
            }
        }
        private void AutoHideToggle_Click(object sender, RoutedEventArgs e) => AutoHideToggle();
        private void SelectQuality(ToggleMenuFlyoutItem item)
        {
            switch (item)
            {
                // A null item leaves the quality as it is.
                case null:
                    return;
                default: ChangeQuality(item); break;

            }
        }
        private void RegisterWindowEvents()
        {
            WindowExt.WhenWindowCreated(Name, (sender, args) =>
            {
                if (sender is not Window window) return;
                window.Activated += (s, e) =>
                {
                    switch (e.WindowActivationState)
                    {
                        // Losing window focus hides the controls and pauses playback.
                        case WindowActivationState.Deactivated: HideControls(); OnPause(); break;
                    }
                };
            });

        }
        private void SeekBar_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            ShowThumbnailPreview(true);
            SetSeekPreview(true);
        }
        private void SeekBar_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // The pointer's X offset on the bar is multiplied by the value RedistributionTime
            // gives for the bar's ActualWidth to get the new time.
            this.VLCPlayerX.MediaPlayer.Time = (long)(e.GetCurrentPoint(this.SeekBar).Position.X * RedistributionTime(this.SeekBar.ActualWidth));
        }
        private void SeekBar_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            this.PreviewPanel.Visibility = Visibility.Collapsed;
            ResumeAutoHide(true);

        }
        private void LoadVideoDetails()
        {
            ClearDetails();
            // Details are cleared first, then loaded for the current ID through the UI dispatcher.
            DispatcherHelper.RunOnUI<FrameworkElement>(() =>
            {
                VideoDetails.Load(METADATA.ID);
            });
        }
        private void RefreshThumbnails()
        {
            LoadThumbnails();
        }
        private void KeyboardAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
        {
            // Keys are ignored when no media is loaded or no event args are given; otherwise the
            // event is marked handled before the key is acted on.
            if (VLCPlayerX.MediaPlayer?.Media is null || args is null)
                return;

            args.Handled = true;
            HandleKey(sender.Key);
        }
        private void OnSeekKey(VirtualKey key)
        {
            switch (VLCPlayerX.MediaPlayer.IsPlaying)
            {
                // Seek keys do nothing while paused; the key's numeric code is passed on.
                case false: return;
                default: SeekBy((int)key); break;
            }
        }
        private void OnVolumeKey(VirtualKey key)
        {
            switch (VLCPlayerX.MediaPlayer.IsPlaying)
            {
                // Volume keys do nothing while paused; the key's numeric code is passed on.
                case false: return;
                default: ChangeVolumeBy((int)key); break;
            }
        }
        private void UpdateImageLoadingState()
        {
            // A missing thumbnail counts as a failed image load.
            IsImageLoading = METADATA.Thumbnail == null ? ProgressEnum.Failed : ProgressEnum.Done;
        }
        private void CheckSeriesList()
        {
            VideoService.CheckSeries(METADATA.ID, (result) =>
            {
                // The callback result is used only when it is a bool.
                if (!(result is bool found)) return;

                switch (found)
                {
                    // Only a missing series for a video opened from a favourite changes the page:
                    // the thumbnails and series panel are hidden and the empty-list button is
                    // shown.
                    case false when METADATA.NavigatorFavorite is not null:

                        IsImageLoading = ProgressEnum.Failed;
                        ThumbnailView.Visibility = Visibility.Collapsed;

                        SetSeriesPanelVisible(false);
                        ShowSerEmptListBtn();

                        break;
                }
            });
            // Related videos load once CheckSeries returns, whatever the series result.
            LoadRelatedVideos();

        }
        public void OnPlay()
        {
            VLCPlayerX.MediaPlayer.SetPause(false);
            ChangeButtonIcon(false);
            // After play the volume control and the two VlU elements follow the panel state.
            VLCPlayerVol.Visibility = ControlHidden(IsPanelHidden);
            VlUS.Visibility = ControlHidden(IsPanelHidden);
            VlUV.Visibility = ControlHidden(IsPanelHidden);
            RestartAutoHide();
        }
        public void OnPause()
        {
            VLCPlayerX.MediaPlayer.SetPause(true);
            ChangeButtonIcon(true);
            // While paused the volume control stays visible and auto-hide is turned off.
            VLCPlayerVol.Visibility = Visibility.Visible;
            VlUS.Visibility = Visibility.Collapsed;
            VlUV.Visibility = Visibility.Collapsed;
            SetAutoHideActive(false);
        }
        public void OnStop()
        {
            VLCPlayerX.MediaPlayer.Stop();
            // Calls the end-of-media handler with null arguments, so a stop takes the same path as
            // the media ending by itself.
            MainMediaElement_MediaEnded(null, null);
        }
        public void Dispose()
        {
            // A second Dispose call returns at once; the player is disposed before the flag is set
            // and the page's operations are stopped.
            switch (isDisposed)
            {
                case true:
                    return;
                default:
                    {
                        VLCPlayerX.MediaPlayer?.Dispose();
                        isDisposed = true;
                        StopOperations();
                        GC.SuppressFinalize(this);
                        break;
                    }
            }
        }
    }
}
