/*
 * Plays the page's item through LibVLC and drives its controls. LoadMedia picks an address from
 * the playlist's current entry or the first video stream, adds the audio stream and user agent as
 * media options, and registers the page as the main window's current player. LibVLC raises its
 * events on its own threads, so each handler reads what it needs and enqueues the UI changes on
 * the DispatcherQueue. _canSeek turns false on a media change and true once playing with a known
 * length, and it gates both seek paths. Dispose detaches the events and releases the player and
 * the library.
 */
using System;
using System.Linq;
using LibVLCSharp.Shared;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using rallaLio.Utils;

namespace rallaLio.Pages;

public sealed partial class PlayerPageView
{
    /// <summary>
    /// Plays the item: the playlist's current entry when it has a playlist, else its first stream, with its audio stream and user agent
    /// </summary>
    private void LoadMedia()
    {
        // With a playlist, the list view shows it. If no entry is current yet, the first becomes
        // current, so the address below comes from it.
        if (METADATA.Thumbnails is { Count: > 0 })
        {
            playlistView.ItemsSource = METADATA.Thumbnails;
            if (CurrentPlayListItemPlaying.Value is null)
                CurrentPlayListItemPlaying = METADATA.Thumbnails[0];
        }

        // An entry without a Uri falls back to the item's first video stream. With neither, or
        // before the player exists, nothing plays.
        string address = CurrentPlayListItemPlaying.Value?.AbsoluteUri ?? METADATA.VideoResourceUri?.FirstOrDefault();
        if (_mediaPlayer is null || string.IsNullOrEmpty(address))
            return;

        string audio = METADATA.AudioResourceUri?.FirstOrDefault(uri => !string.IsNullOrEmpty(uri));
        // Unset options are filtered out, so with an audio stream and no user agent only the
        // ":input-slave=" option reaches LibVLC, and the separate audio plays with the video.
        string[] options = new[] { audio is null ? null : ":input-slave=" + audio, string.IsNullOrEmpty(UserAgent) ? null : ":http-user-agent=" + UserAgent }.Where(option => option != null).ToArray();

        // The loading indicator stays up until the Playing handler hides it.
        progLoading.Visibility = Visibility.Visible;
        using Media media = new(_libVLC!, new Uri(address), options);
        // _beginPlay keeps whether Play reported that playback started.
        _beginPlay = _mediaPlayer.Play(media);

        // the main window's controller page controls the player that played last
        if (App.MainWindow is dorvaTor.MainWindow window)
        {
            // The controller page now controls this page. The title falls back to the address when
            // the item has no App name, and the service falls back to default when there is no
            // channel.
            window.ViewLifeTime.Player = this;
            window.ViewLifeTime.Title = METADATA.App ?? address;
            window.ViewLifeTime.ServiceName = METADATA.VideoItemChannel?.Service ?? default;
            window.ViewLifeTime.IsPlaying = true;
        }
    }

    public void OnPlay() => _mediaPlayer?.Play();

    public void OnPause() => _mediaPlayer?.Pause();

    /// <summary>
    /// The volume goes through the slider, so its ValueChanged handler applies it to the player and
    /// updates the text and icon.
    /// </summary>
    public void OnVolume(double vol) => volumePlaybackSlider.Value = vol;

    /// <summary>
    /// True skips ten seconds forward and false skips ten seconds back.
    /// </summary>
    public void OnSkipTime(bool sens) => Skip(sens ? 10 : -10);

    private void InitializeVolumeIcon()
    {
        // The player, slider, text and icon are set directly here because the ValueChanged handler
        // is attached only afterwards. The player must already exist.
        _mediaPlayer!.Volume = (int)_lastVolume;
        volumePlaybackSlider.Value = _lastVolume;
        volumeText.Text = ((int)_lastVolume).ToString();
        volumeButton.Icon = new SymbolIcon(_lastVolume > 0 ? Symbol.Volume : Symbol.Mute);
        volumePlaybackSlider.ValueChanged += VolumePlaybackSlider_ValueChanged;
    }

    private void VolumePlaybackSlider_ValueChanged(object sender, RangeBaseValueChangedEventArgs e)
    {
        // The slider value is kept in _lastVolume and truncated for the player, so 42.7 plays at
        // 42. Zero shows the mute icon.
        _lastVolume = (float)e.NewValue;
        if (_mediaPlayer is not null)
            _mediaPlayer.Volume = (int)_lastVolume;
        volumeText.Text = ((int)_lastVolume).ToString();
        volumeButton.Icon = new SymbolIcon(_lastVolume > 0 ? Symbol.Volume : Symbol.Mute);
    }

    private void InitializeSeekBar()
    {
        // A maximum of zero keeps the bar fixed until the Playing handler sets it from the media
        // length.
        seekBarSlider.Minimum = 0;
        seekBarSlider.Maximum = 0;
        mediaTime.Text = TimeSpanFormatter.FormatTimeSpan(TimeSpan.Zero);
        playPauseButton.Click += PlayPauseButton_Click;
        skipBackButton.Click += (sender, e) => Skip(-10);
        skipForwardButton.Click += (sender, e) => Skip(10);
        playlistView.IsItemClickEnabled = true;
        // Each playlist entry is shown by its Key.
        playlistView.DisplayMemberPath = "Key";
        playlistView.ItemClick += PlaylistView_ItemClick;
    }

    private void InitializeAutoHideControl()
    {
        // Pointer moves restart this timer. After three seconds without movement, one tick hides
        // the panel.
        AutoHideControl = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
        AutoHideControl.Tick += AutoHideControl_Tick;
        rootGrid.PointerMoved += RootGrid_PointerMoved;
        AutoHideControl.Start();
    }

    private void AutoHideControl_Tick(object? sender, object e)
    {
        AutoHideControl.Stop();
        // While paused or stopped, the panel stays visible, and the timer stays stopped until the
        // next pointer move.
        if (_mediaPlayer?.IsPlaying != true)
            return;
        controlPanel.Visibility = Visibility.Collapsed;
        IsPanelHidden = true;
    }

    private void RootGrid_PointerMoved(object sender, PointerRoutedEventArgs e)
    {
        if (IsPanelHidden)
        {
            controlPanel.Visibility = Visibility.Visible;
            IsPanelHidden = false;
        }
        // Stopping before starting begins a fresh three-second interval.
        AutoHideControl.Stop();
        AutoHideControl.Start();
    }

    private void PlayPauseButton_Click(object sender, RoutedEventArgs e)
    {
        if (_mediaPlayer is null)
            return;
        if (_mediaPlayer.IsPlaying)
            _mediaPlayer.Pause();
        else
            _mediaPlayer.Play();
    }

    private void PlaylistView_ItemClick(object sender, ItemClickEventArgs e)
    {
        // The clicked entry becomes current, and LoadMedia plays it.
        CurrentPlayListItemPlaying = (System.Collections.Generic.KeyValuePair<string, Uri>)e.ClickedItem;
        LoadMedia();
    }

    private void Skip(int seconds)
    {
        if (_mediaPlayer is null || !_canSeek)
            return;
        // Time is in milliseconds and clamped at zero: four seconds in, Skip(-10) gives max(0,
        // 4000 - 10000) = 0.
        _mediaPlayer.Time = Math.Max(0, _mediaPlayer.Time + seconds * 1000L);
    }

    /// <summary>
    /// Seeks when the user moved the seek bar, not when playback moved it
    /// </summary>
    private void SeekBarSlider_ValueChanged(object sender, RangeBaseValueChangedEventArgs e)
    {
        // The slider holds seconds and Time holds milliseconds. The TimeChanged handler moves the
        // slider to within a second of Time, so such moves are ignored. At 12.3 against 12000 ms
        // the gap is 300, so nothing happens, while a drag to 60 seeks.
        if (_mediaPlayer is null || !_canSeek || Math.Abs(e.NewValue * 1000 - _mediaPlayer.Time) < 1000)
            return;
        _mediaPlayer.Time = (long)(e.NewValue * 1000);
    }

    private void MediaPlayer_MediaChanged(object? sender, MediaPlayerMediaChangedEventArgs e)
    {
        DispatcherQueue.TryEnqueue(() =>
        {
            _canSeek = false;
            progLoading.Visibility = Visibility.Visible;
        });
    }

    private void MediaPlayer_TimeChanged(object? sender, MediaPlayerTimeChangedEventArgs e)
    {
        // The time is captured here, so the queued update shows this event's value.
        long time = e.Time;
        DispatcherQueue.TryEnqueue(() =>
        {
            seekBarSlider.Value = time / 1000.0;
            mediaTime.Text = TimeSpanFormatter.FormatTimeSpan(TimeSpan.FromMilliseconds(time));
        });
    }

    private void MediaPlayer_Playing(object? sender, EventArgs e)
    {
        // Length is read on the event's thread, and -1 when there is no player. A length of zero
        // or less, as with a live stream, leaves seeking off and the maximum at 0. A length of
        // 185000 ms gives a maximum of 185.
        long length = _mediaPlayer?.Length ?? -1;
        DispatcherQueue.TryEnqueue(() =>
        {
            progLoading.Visibility = Visibility.Collapsed;
            playPauseButton.Icon = new SymbolIcon(Symbol.Pause);
            _canSeek = length > 0;
            seekBarSlider.Maximum = Math.Max(0, length / 1000.0);
        });
    }

    private void MediaPlayer_Paused(object? sender, EventArgs e)
    {
        DispatcherQueue.TryEnqueue(() => playPauseButton.Icon = new SymbolIcon(Symbol.Play));
    }

    /// <summary>
    /// Lays the video out again, once the window has zoomed it
    /// </summary>
    public void UpdateVideoLayout()
    {
        pr.InvalidateMeasure();
    }

    public void Dispose()
    {
        // The controller's player is cleared only if it is still this page, so a newer player
        // stays registered.
        if (App.MainWindow is dorvaTor.MainWindow window && window.ViewLifeTime.Player == this)
            window.ViewLifeTime.Player = null;
        _tokenPlaying?.Cancel();
        _tokenPlaying?.Dispose();
        _tokenPlaying = null;
        AutoHideControl?.Stop();
        if (_mediaPlayer is not null)
        {
            // The handlers are detached before Stop and Dispose, so no late event queues work for
            // a page being torn down.
            _mediaPlayer.MediaChanged -= MediaPlayer_MediaChanged;
            _mediaPlayer.TimeChanged -= MediaPlayer_TimeChanged;
            _mediaPlayer.Playing -= MediaPlayer_Playing;
            _mediaPlayer.Paused -= MediaPlayer_Paused;
            _mediaPlayer.Stop();
            _mediaPlayer.Dispose();
        }
        // The library is released after the player created from it. With both nulled, a second
        // Dispose does nothing, and OnPlay, OnPause, Skip and the play button do nothing.
        _libVLC?.Dispose();
        _mediaPlayer = null;
        _libVLC = null;
    }
}
