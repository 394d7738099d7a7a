/*
 * Hosts the video page's LibVLC player. Once the video control reports its swap chain options, the
 * library and player are built, and if the page is loaded, InitVideoPlayer plays the item's first
 * stream or, for an item without one, shows its images. Play starts a stream with the item's audio
 * stream and user agent as options, optionally from a time, which quality changes use to keep the
 * position. Two timers drive the controls: one refreshes the time, seek bar and progress each
 * second, and the other hides the panels three seconds after a restart while auto hide is on and
 * the item plays. The remaining methods switch panels and lists, handle keys, zoom and volume, and
 * at the end of an item step the related list when auto play is on.
 */
using System;
using System.Linq;
using LibVLCSharp.Platforms.Windows;
using LibVLCSharp.Shared;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Utils;
using Windows.Foundation;
using Windows.System;

namespace rallaLio.Pages
{
    public sealed partial class VideoPlayerPageView
    {
        /// <summary>
        /// The library is created in VLCPlayerX_Initialized and released in StopOperations.
        /// </summary>
        private LibVLC _libVLC;

        private void VLCPlayerX_Initialized(object sender, InitializedEventArgs e)
        {
            // The control's swap chain options let the library render into that control.
            _libVLC = new LibVLC(enableDebugLogs: false, e.SwapChainOptions);
            VLCPlayerX.MediaPlayer = new LibVLCSharp.Shared.MediaPlayer(_libVLC);
            // EndReached arrives on a LibVLC thread, and its handler touches the UI, so the
            // handler is enqueued on the DispatcherQueue.
            VLCPlayerX.MediaPlayer.EndReached += (player, args) => DispatcherQueue.TryEnqueue(() => MainMediaElement_MediaEnded(player, args));
            // Playback starts here only when the page is already loaded. InitVideoPlayer itself
            // returns while the player is null.
            if (IsLoaded)
                InitVideoPlayer();
        }

        /// <summary>
        /// Plays the item's first stream; an item without one (an album) shows its images
        /// </summary>
        private void InitVideoPlayer()
        {
            // currentMetadata stops the same item from restarting: a second call for the same
            // METADATA does nothing. Reload clears it to force playback.
            if (VLCPlayerX.MediaPlayer is null || currentMetadata == METADATA)
                return;
            currentMetadata = METADATA;

            // Null and empty entries are skipped. An item with no stream at all is shown as images
            // only.
            string address = METADATA.VideoResourceUri?.FirstOrDefault(uri => !string.IsNullOrEmpty(uri));
            if (address is null)
            {
                ShowImageViewer(true);
                HideVideoPanel();
                // Loading is marked done, so the indicator ends even though nothing plays.
                IsImageLoading = ProgressEnum.Done;
                return;
            }

            Play(address, 0);
        }

        private void Play(string address, long time)
        {
            // Each option is added only when its value exists. The audio stream is attached as an
            // input slave, so separate audio plays with the video.
            string audio = METADATA.AudioResourceUri?.FirstOrDefault(uri => !string.IsNullOrEmpty(uri));
            string[] options = new[] { audio is null ? null : ":input-slave=" + audio, METADATA.UserAgent is null ? null : ":http-user-agent=" + METADATA.UserAgent }.Where(option => option != null).ToArray();

            using Media media = new(_libVLC, new Uri(address), options);
            VLCPlayerX.MediaPlayer.Play(media);
            // The position is applied after Play when resuming a stream. Zero starts from the
            // beginning.
            if (time > 0)
                VLCPlayerX.MediaPlayer.Time = time;
            // Marks the item as playing and shows the pause icon.
            ChangeButtonIcon(false);
            IsImageLoading = ProgressEnum.Done;
        }

        private void InitVideoController()
        {
            // A null AutoSliderControl marks the first call. The timers, quality handlers and
            // saved volume are set up once, and later calls only reload the lists and restart the
            // progress timer.
            if (AutoSliderControl is null)
            {
                AutoHideControl = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
                AutoHideControl.Tick += (sender, e) =>
                {
                    AutoHideControl.Stop();
                    if (isAutoHideOn && isPlaying)
                        HideControls();
                };
                AutoSliderControl = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                AutoSliderControl.Tick += (sender, e) => UpdateProgress();
                foreach (ToggleMenuFlyoutItem quality in new[] { Q720, Q480, Q360, Q240, Q144 })
                    quality.Click += (sender, e) => SelectQuality(sender as ToggleMenuFlyoutItem);
                // The volume slider starts at the value stored under "Volume" in the config.
                VLCPlayerVol.Value = (double)JsonService.loadconfigjson()["Volume"];
            }

            LoadThumbnails();
            LoadVideoDetails();
            CheckSeriesList();
            AutoSliderControl.Start();
        }

        /// <summary>
        /// Shows how far the item has played
        /// </summary>
        private void UpdateProgress()
        {
            LibVLCSharp.Shared.MediaPlayer player = VLCPlayerX.MediaPlayer;
            if (player?.Media is null)
                return;

            // Length and Time are in milliseconds and TotalTime is in seconds, so Time / 10 /
            // TotalTime gives a percentage. Time 30000 with TotalTime 120 gives 30000 / 10 / 120 =
            // 25. An unknown length (-1) gives TotalTime 0 and progress 0.
            TotalTime = Math.Max(0, player.Length / 1000.0);
            SeekBar.Maximum = TotalTime;
            TOP_ProgressBar.Value = TotalTime > 0 ? player.Time / 10.0 / TotalTime : 0;
            Video_Time.Text = TimeSpanFormatter.FormatTimeSpan(TimeSpan.FromMilliseconds(Math.Max(0, player.Time))) + " / " + TimeSpanFormatter.FormatTimeSpan(TimeSpan.FromSeconds(TotalTime));
        }

        /// <summary>
        /// Visible for true; ControlHidden below is its inverse.
        /// </summary>
        private Visibility ControlVisibleIndex(bool visible) => visible ? Visibility.Visible : Visibility.Collapsed;

        private Visibility ControlHidden(bool hidden) => hidden ? Visibility.Collapsed : Visibility.Visible;

        private void HideSubscribeBtn() => SubscribeButton.Visibility = Visibility.Collapsed;

        private void ChangeInformationName(string name) => InformationName.Text = name ?? string.Empty;

        private void ChangeCurrentInformation(string information) => ToolTipService.SetToolTip(InformationName, information);

        private void HideVideoIfAudio()
        {
            // An audio item hides the video surface and shows its images instead. An item without
            // a channel counts as video.
            bool audio = METADATA.VideoItemChannel?.FileType == FileEnum.Audio;
            VLCPlayerX.Visibility = ControlHidden(audio);
            ShowImageViewer(audio);
        }

        /// <summary>
        /// Shows the controls and the item's images while it loads
        /// </summary>
        private void PreShowControlUtility()
        {
            SetPanelsVisibility(Visibility.Visible);
            ImageLoadError.Visibility = Visibility.Collapsed;
            IsImageLoading = ProgressEnum.Loading;

            // The playlist's Uris come first, then the single Thumbnail string. With neither, the
            // viewer gets an empty list.
            var images = METADATA.Thumbnails?.Select(item => item.Value) ?? (METADATA.Thumbnail is null ? Enumerable.Empty<Uri>() : new[] { new Uri(METADATA.Thumbnail) });
            ImageViewer.ItemsSource = images.Select(image => new Image { Source = new BitmapImage(image) }).ToList();
        }

        private void ShowImageLoadError() => ImageLoadError.Visibility = Visibility.Visible;

        /// <summary>
        /// Tries the item again in a while
        /// </summary>
        private void ShowImageReloader()
        {
            // Acts as a one-shot timer: the first handler stops it, so ReloadTimer_Tick runs once,
            // five seconds later.
            DispatcherTimer reloadTimer = new() { Interval = TimeSpan.FromSeconds(5) };
            reloadTimer.Tick += (sender, e) => reloadTimer.Stop();
            reloadTimer.Tick += ReloadTimer_Tick;
            reloadTimer.Start();
        }

        private void ShowImageViewer(bool show) => ImageViewer.Visibility = ControlVisibleIndex(show);

        private void HideVideoPanel() => VLCPlayerX.Visibility = Visibility.Collapsed;

        /// <summary>
        /// Loads the page's item again: the same one after a failure, or the one chosen
        /// </summary>
        public void Reload()
        {
            // With currentMetadata cleared, InitVideoPlayer plays even when the item is unchanged.
            currentMetadata = null;
            ClearDetails();
            Page_Loaded(this, null);
        }

        private void ClearDetails()
        {
            InformationName.Text = string.Empty;
            VideoDetails.Content = null;
            ThumbnailList.ItemsSource = null;
            RelatedList.ItemsSource = null;
            SeriesEmptyText.Visibility = Visibility.Collapsed;
            TOP_ProgressBar.Value = 0;
        }

        private void LoadThumbnails()
        {
            // Thumbnails are listed by their Key.
            ThumbnailList.DisplayMemberPath = "Key";
            ThumbnailList.ItemsSource = METADATA.Thumbnails;
        }

        /// <summary>
        /// The other videos of the recents
        /// </summary>
        private void LoadRelatedVideos()
        {
            // Collects the distinct URLs of the recents, without nulls or the current item's
            // source.
            var related = ApplicationService.Recents?.Select(recent => recent.URL).Where(url => url != null && url != METADATA.VideoItemChannel?.Source).Distinct().ToList();
            RelatedList.ItemsSource = related;
            // An empty list hides the related list and shows the empty text instead.
            SetSeriesPanelVisible(related is { Count: > 0 });
            if (related is not { Count: > 0 })
                ShowSerEmptListBtn();
        }

        private void SetSeriesPanelVisible(bool visible) => RelatedList.Visibility = ControlVisibleIndex(visible);

        private void ShowSerEmptListBtn() => SeriesEmptyText.Visibility = Visibility.Visible;

        private void SetPanelsVisibility(Visibility visibility)
        {
            Panels.Visibility = visibility;
            // IsPanelHidden follows every visibility change made through here.
            IsPanelHidden = visibility == Visibility.Collapsed;
        }

        private void HideControls() => SetPanelsVisibility(Visibility.Collapsed);

        /// <summary>
        /// A toggle: visible panels are hidden, and hidden ones are shown with the auto hide timer
        /// restarted.
        /// </summary>
        private void CheckAutoHideControl()
        {
            if (!IsPanelHidden)
            {
                HideControls();
                return;
            }
            SetPanelsVisibility(Visibility.Visible);
            RestartAutoHide();
        }

        private void AutoHideToggle()
        {
            isAutoHideOn = !isAutoHideOn;
            IsToggled_ControlAutoHide.IsChecked = isAutoHideOn;
            // Turning auto hide off stops the timer and keeps the panels shown.
            SetAutoHideActive(isAutoHideOn);
        }

        private void SetAutoHideActive(bool active)
        {
            if (active)
            {
                RestartAutoHide();
                return;
            }
            AutoHideControl?.Stop();
            SetPanelsVisibility(Visibility.Visible);
        }

        private void RestartAutoHide()
        {
            // Does nothing while auto hide is off or before InitVideoController has created the
            // timer.
            if (!isAutoHideOn || AutoHideControl is null)
                return;
            AutoHideControl.Stop();
            AutoHideControl.Start();
        }

        private void ResumeAutoHide(bool resume)
        {
            // Not resuming only stops the timer, and the panels stay as they are.
            if (resume)
                RestartAutoHide();
            else
                AutoHideControl?.Stop();
        }

        /// <summary>
        /// Plays the stream of the chosen quality, from where the item is: the item's streams go from the best to the least
        /// </summary>
        private void ChangeQuality(ToggleMenuFlyoutItem item)
        {
            // A quality's position in this array is its index into VideoResourceUri, best first,
            // so Q360 plays the third stream. With three streams, Q240 (index 3) only moves the
            // check mark, and playback stays unchanged.
            ToggleMenuFlyoutItem[] qualities = { Q720, Q480, Q360, Q240, Q144 };
            int index = Array.IndexOf(qualities, item);
            foreach (ToggleMenuFlyoutItem quality in qualities)
                quality.IsChecked = quality == item;
            if (METADATA.VideoResourceUri is null || index < 0 || index >= METADATA.VideoResourceUri.Length || VLCPlayerX.MediaPlayer is null)
                return;
            // Restarting from the current Time keeps the position across the switch.
            Play(METADATA.VideoResourceUri[index], VLCPlayerX.MediaPlayer.Time);
        }

        private void ResetZoom()
        {
            isZoomed = false;
            VLCPlayerX.RenderTransform = null;
        }

        /// <summary>
        /// Zooms the video around the zoom point; 0.5 is the video's own size
        /// </summary>
        private void ApplyZoom(double scale)
        {
            // The scale is doubled: 0.5 gives 1, the video's own size, and 0.75 gives 1.5.
            // isZoomed holds only above 1.
            double factor = scale * 2;
            isZoomed = factor > 1;
            // zoomX and zoomY set the origin as a point relative to the control's size.
            VLCPlayerX.RenderTransformOrigin = new Point(zoomX, zoomY);
            VLCPlayerX.RenderTransform = new ScaleTransform { ScaleX = factor, ScaleY = factor };
        }

        /// <summary>
        /// The preview appears only when the item has thumbnails.
        /// </summary>
        private void ShowThumbnailPreview(bool show) => PreviewPanel.Visibility = ControlVisibleIndex(show && METADATA.Thumbnails is { Count: > 0 });

        /// <summary>
        /// The image of the seek bar's position
        /// </summary>
        private void SetSeekPreview(bool show)
        {
            if (!show || METADATA.Thumbnails is not { Count: > 0 } || TimePerItem <= 0)
                return;
            // The bar position divided by TimePerItem picks the image, clamped to the list. With
            // TimePerItem 10 and the bar at 95 the index is 9, clamped to 4 when there are five
            // images.
            int index = Math.Clamp((int)(SeekBar.Value / TimePerItem), 0, METADATA.Thumbnails.Count - 1);
            PreviewPanel.Source = new BitmapImage(METADATA.Thumbnails[index].Value);
        }

        /// <summary>
        /// The milliseconds of the item along one pixel of a seek bar this wide
        /// </summary>
        private double RedistributionTime(double width) => width <= 0 ? 0 : TotalTime * 1000 / width;

        private void HandleKey(VirtualKey key)
        {
            // Right and Left seek, Up and Down change the volume, and Space toggles playback.
            // Other keys are ignored.
            switch (key)
            {
                case VirtualKey.Right:
                case VirtualKey.Left:
                    OnSeekKey(key);
                    break;
                case VirtualKey.Up:
                case VirtualKey.Down:
                    OnVolumeKey(key);
                    break;
                case VirtualKey.Space:
                    if (isPlaying) OnPause(); else OnPlay();
                    break;
            }
        }

        private void SeekBy(int key)
        {
            // Right goes eight seconds forward and any other key eight seconds back, clamped at
            // zero.
            long step = key == (int)VirtualKey.Right ? 8000 : -8000;
            VLCPlayerX.MediaPlayer.Time = Math.Max(0, VLCPlayerX.MediaPlayer.Time + step);
        }

        /// <summary>
        /// Steps by five within 0 to 100, so 98 plus five gives 100.
        /// </summary>
        private void ChangeVolumeBy(int key) => VLCPlayerVol.Value = Math.Clamp(VLCPlayerVol.Value + (key == (int)VirtualKey.Up ? 5 : -5), 0, 100);

        private void VLCPlayerVol_ValueChanged(object sender, RangeBaseValueChangedEventArgs e)
        {
            // Without a player, the change is ignored and the label keeps its old text.
            if (VLCPlayerX.MediaPlayer is null)
                return;
            VLCPlayerX.MediaPlayer.Volume = (int)e.NewValue;
            VlUV.Text = $"{(int)e.NewValue}%";
        }

        private void PlayPauseButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicks before any media is loaded are ignored.
            if (VLCPlayerX.MediaPlayer?.Media is null)
                return;
            if (isPlaying) OnPause(); else OnPlay();
        }

        private void ChangeButtonIcon(bool paused)
        {
            // isPlaying follows the icon and is set only here.
            isPlaying = !paused;
            PlayPauseButton.Icon = new SymbolIcon(paused ? Symbol.Play : Symbol.Pause);
        }

        /// <summary>
        /// At the end, plays the next related video when auto play is on
        /// </summary>
        private void MainMediaElement_MediaEnded(object sender, object e)
        {
            ChangeButtonIcon(true);
            SetAutoHideActive(false);
            // With auto play on, the next related entry is selected. The last entry stays
            // selected.
            if (MenuAutoPlay.IsChecked && RelatedList.SelectedIndex + 1 < RelatedList.Items.Count)
                RelatedList.SelectedIndex++;
        }

        /// <summary>
        /// Downloads the item's audio, else the stream it plays, into the user's downloads
        /// </summary>
        private async void DownloadAudio_Click(object sender, RoutedEventArgs e)
        {
            // The audio stream is preferred, then the first video stream. With neither, nothing is
            // downloaded.
            string address = METADATA.AudioResourceUri?.FirstOrDefault(uri => !string.IsNullOrEmpty(uri)) ?? METADATA.VideoResourceUri?.FirstOrDefault(uri => !string.IsNullOrEmpty(uri));
            if (address is null)
                return;
            // The target is the Downloads folder under the user's profile path.
            string folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
            await new uPlayer.LatestLibrariesCheck.FileDownloadManager(new FavoriteShareDatumModel { Title = METADATA.App, SHARE_URL = address, ServiceType = ServicesEnum.None }, folder).getlink();
        }

        private void StopOperations()
        {
            // The timers stop, so their ticks no longer touch the page. The library is released
            // and cleared.
            AutoHideControl?.Stop();
            AutoSliderControl?.Stop();
            _libVLC?.Dispose();
            _libVLC = null;
        }
    }
}
