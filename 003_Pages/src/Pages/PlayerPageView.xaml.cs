/*
 * Hosts LibVLC video playback on a WinUI page for the item described by METADATA. The constructor
 * stores the metadata and command and waits for the video view's Initialized event. That handler
 * builds LibVLC off the UI thread and creates a MediaPlayer bound to the view. It then wires
 * player and seek-bar events and calls InitializeVolumeIcon, InitializeSeekBar,
 * InitializeAutoHideControl and LoadMedia in that order. The dialog helpers queue a ContentDialog
 * on the page's dispatcher and let callers await its outcome. NavigationHandler decides from the
 * service and source kind whether a URL is passed on to the command.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using rallaLio.Core;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Utils;
using uPlayer.Enums;
using uPlayer.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using LibVLCSharp.Platforms.Windows;
using LibVLCSharp.Shared;
using System.Runtime.InteropServices;
using WinRT;
using Microsoft.UI.Dispatching;
using Windows.Foundation;

namespace rallaLio.Pages;

public sealed partial class PlayerPageView : Page, IUCustomPage, IDisposable, uplayer.src.Interfaces.IMusicPlayerDialog
{
    private readonly ICommand? _command;
    private LibVLC? _libVLC;
    private MediaPlayer? _mediaPlayer;
    private ContentDialog? ContentDialogCached { get; set; }
    public DispatcherTimer AutoHideControl { get; set; }
    private bool IsPanelHidden { get; set; }
    private bool _isKeyboardShortcutsEnabled;
    private bool _isDraggingSeek;
    private bool _canSeek;
    private bool _beginPlay = false;
    private KeyValuePair<string, Uri> CurrentPlayListItemPlaying { get; set; }
    private CancellationTokenSource? _tokenPlaying;
    /// <summary>
    /// Read from the saved config's "Volume" entry during field initialization, before the
    /// constructor body runs.
    /// </summary>
    private float _lastVolume = (float)JsonService.loadconfigjson()["Volume"];

    public PlayerPageView(VideoMetadataModel metadata, ICommand command)
    {
        InitializeComponent();
        this.METADATA = metadata;
        _command = command;
        UserAgent = METADATA.UserAgent;
        // Removing before adding keeps the handler subscribed once, so the player cannot be built
        // twice.
        this.pr.Initialized -= Pr_Initialized;
        this.pr.Initialized += Pr_Initialized;
    }

    public VideoMetadataModel METADATA { get; set; }
    private string? UserAgent { get; set; }

    private async void Pr_Initialized(object sender, InitializedEventArgs e)
    {
        try
        {
            _tokenPlaying = new CancellationTokenSource();
            // The token only stops the task if cancellation comes before it starts; a LibVLC
            // construction already in progress still finishes.
            await Task.Run(() => _libVLC = new LibVLC(enableDebugLogs: false, e.SwapChainOptions), _tokenPlaying.Token);
            // Checked again after the await, because the page may have been cancelled or torn down
            // while LibVLC was being created.
            if (_tokenPlaying == null || _tokenPlaying.Token.IsCancellationRequested)
            {
                Dispose();
                return;
            }
            // Not null here, since reaching this line means the Task.Run assignment completed
            // without throwing.
            _mediaPlayer = new MediaPlayer(_libVLC!);
            pr.MediaPlayer = _mediaPlayer;
            seekBarSlider.ValueChanged -= SeekBarSlider_ValueChanged;
            seekBarSlider.ValueChanged += SeekBarSlider_ValueChanged;
            _mediaPlayer.MediaChanged += MediaPlayer_MediaChanged;
            _mediaPlayer.TimeChanged += MediaPlayer_TimeChanged;
            _mediaPlayer.Playing += MediaPlayer_Playing;
            _mediaPlayer.Paused += MediaPlayer_Paused;
            InitializeVolumeIcon();
            InitializeSeekBar();
            InitializeAutoHideControl();
            LoadMedia();
        }
        catch (Exception)
        {
            // Native objects are released player first, then LibVLC, and the fields are cleared so
            // later code sees no half-built player.
            _tokenPlaying?.Dispose();
            _tokenPlaying = null;
            _mediaPlayer?.Dispose();
            _libVLC?.Dispose();
            _mediaPlayer = null;
            _libVLC = null;
            await ShowErrorDialog("Error", "The media could not be played.");
        }
    }

    private async Task<Task> ShowErrorDialog(string title, string message)
    {
        // Completed either by the Closed event or after ShowAsync returns; TrySetResult ignores
        // whichever call comes second.
        TaskCompletionSource<bool> tcs = new();

        // The dialog is built inside the dispatcher callback, so this method can be awaited from a
        // background continuation.
        DispatcherQueue.TryEnqueue(async () =>
        {
            // A new dialog replaces the cached one on every call; only the latest is kept.
            ContentDialogCached = new();

            TypedEventHandler<ContentDialog, ContentDialogClosedEventArgs> typedEvent = (s, o) => tcs.TrySetResult(default);
            ContentDialogCached.Closed += typedEvent;

            ContentDialogCached.XamlRoot = this.XamlRoot;
            ContentDialogCached.RequestedTheme = Helpers.ThemeHelper.RootTheme;
            ContentDialogCached.Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style;
            ContentDialogCached.Title = title;
            ContentDialogCached.PrimaryButtonText = "OK";
            TextBlock textMessage = new();
            textMessage.TextWrapping = TextWrapping.Wrap;
            textMessage.Text = message;
            ContentDialogCached.Content = textMessage;

            ContentDialogResult result = await ContentDialogCached.ShowAsync();
            _ = tcs.TrySetResult(result == ContentDialogResult.Primary);
        });

        await tcs.Task;
        // The caller awaits the outer task, which finishes only after the dialog closes; the inner
        // task is already complete.
        return Task.CompletedTask;
    }

    private async Task<Task> ShowContentDialog(Dialog dialog, string title, string message, DialogQuestionType dialogQuestionType, string positiveButtonText, string negativeButtonText, string cancelButtonText, CancellationToken token)
    {
        TaskCompletionSource<bool> tcs = new();

        DispatcherQueue.TryEnqueue(async () =>
        {
            ContentDialogCached = new();

            TypedEventHandler<ContentDialog, ContentDialogClosedEventArgs> typedEvent = (s, o) => tcs.TrySetResult(default);
            ContentDialogCached.Closed += typedEvent;

            ContentDialogCached.XamlRoot = this.XamlRoot;
            ContentDialogCached.RequestedTheme = Helpers.ThemeHelper.RootTheme;
            ContentDialogCached.Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style;
            ContentDialogCached.Title = title;
            ContentDialogCached.SecondaryButtonText = negativeButtonText;
            ContentDialogCached.CloseButtonText = cancelButtonText;
            ContentDialogCached.PrimaryButtonText = positiveButtonText;
            TextBlock textMessage = new();
            textMessage.TextWrapping = TextWrapping.Wrap;
            textMessage.Text = message;
            ContentDialogCached.Content = textMessage;

            ContentDialogResult result = await ContentDialogCached.ShowAsync();
            // Primary gives PostAction(1) and Secondary gives PostAction(2). Any other result,
            // such as the close button or a light dismiss, calls Dismiss.
            switch (result)
            {
                case ContentDialogResult.Primary:
                    dialog.PostAction(1);
                    break;
                case ContentDialogResult.Secondary:
                    dialog.PostAction(2);
                    break;
                default:
                    dialog.Dismiss();
                    break;
            }
            _ = tcs.TrySetResult(true);
        });

        await tcs.Task;
        return Task.CompletedTask;
    }

    private async void NavigationHandler(string? url = null)
    {
        ServicesEnum service = METADATA.VideoItemChannel.Service;
        // InfoWatch forwards the caller's url only for Video sources.
        if (service == ServicesEnum.InfoWatch)
        {
            if (METADATA.VideoItemChannel.Kind != SourceKindEnum.Video)
                return;
        }
        else if (service == ServicesEnum.FileText)
        {
            // FileText ignores the passed url and uses NextItemUrl, and only for playlists. For
            // example, a FileText playlist with NextItemUrl "b" executes the command with "b" even
            // when "a" was passed.
            if (METADATA.NextItemUrl == null || METADATA.VideoItemChannel.Kind != SourceKindEnum.Playlist)
                return;
            url = METADATA.NextItemUrl;
        }
        else
        {
            // Every other service never navigates.
            return;
        }

        // An InfoWatch call made without a url stops here.
        if (url == null)
            return;

        await _command!.ExecuteAsync(url, METADATA.VideoItemChannel.Service);
    }
}
