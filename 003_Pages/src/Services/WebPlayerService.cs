/*
 * Resolves a playable stream or link for a source by loading it in a WebView2 control and watching
 * its traffic. GetMetadata prepares the metadata, adjusts the user agent, navigates and then waits
 * briefly. The resource-request and frame-navigation handlers fill the shared metadata and cancel
 * the current token once they find a result, which ends that wait early. If the wait runs out
 * untouched, the config service validates the metadata instead. The finally block tears the
 * WebView down.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using rallaLio.Models;
using rallaLio.Enums;

namespace rallaLio.Services;

public partial class WebPlayerService {
	
	private readonly ConfigService _configService;

	/// <summary>
	/// Static, so a new GetMetadata call can cancel a previous call that is still waiting.
	/// </summary>
	private static CancellationTokenSource _cancellationTokenSource;

	private WebView2 _webView;

	private VideoMetadataModel _metadata;

	private ServiceDatumModel _sender;

	/// <summary>
	/// Cancelled by the handlers to signal a result, or by GetMetadata to abandon the load.
	/// </summary>
	private CancellationTokenSource _cancellationToken;

	private CancellationTokenSource _oldCancellationToken;

	/// <summary>
	/// Set per call and cleared in the finally block; the navigation handler returns early while
	/// they are null.
	/// </summary>
	private VideoResolverService? _videoResolver;

	private VideoIdParser? _videoIdParser;

	private bool _notFoundError;

	private string _videoUrl;

	private string _loadedUrl;
	
	public WebPlayerService(ConfigService configService) {
		_configService = configService;
	}

	public async Task<VideoMetadataModel?> GetMetadata(ServiceDatumModel sender) {
		EnsureAndConfigureWebView();
		_videoResolver = new VideoResolverService();
		_videoIdParser = new VideoIdParser();
		_sender = sender;
		_videoUrl = sender.Source;
		_metadata = new VideoMetadataModel();
		_metadata.Status = StatusEnum.None;
		_metadata.VideoItemChannel = sender;
		_metadata.Stream.Source = sender.Source;
		_metadata.Stream.Path = sender.Source;

		try {
			try {
				_cancellationToken = new CancellationTokenSource();
				// Swaps in the new source atomically and cancels the previous one, so an older
				// call stops waiting and returns what it has.
				_oldCancellationToken = Interlocked.Exchange(ref _cancellationTokenSource, _cancellationToken);

				if (_oldCancellationToken is not null)
					_oldCancellationToken.Cancel();

				if (WebView is null) {
					_cancellationToken?.Cancel();
					throw new ArgumentNullException(paramName: nameof(WebView));
				}

				await Task.Yield();

				WebView.CoreWebView2Initialized += webView_CoreWebView2Initialized;

				try {
					await WebView.EnsureCoreWebView2Async();
					var settings = WebView.CoreWebView2.Settings;
					// Strips a token from the default agent. Setup continues only when the agent
					// still contains " Edg/"; any other agent cancels at once.
					settings.UserAgent = settings.UserAgent.Replace(" Ixrarex/", "");
					if (settings.UserAgent.Contains(value: " Edg/")) {
						if (!settings.UserAgent.Contains(value: " Firefox/"))
							settings.UserAgent += " Firefox/";
						// Only an absolute, non-loopback source is navigated. A loopback source is
						// recorded as recent and the call is abandoned.
						if (Uri.TryCreate(sender.Source, UriKind.Absolute, out var referer)) {
							if (!referer.IsLoopback) {
								WebView.Source = referer;
							} else {
								LogService.Instance.AddRecent(value: sender.Source);
								_cancellationToken?.Cancel();
							}
						} else {
							_cancellationToken?.Cancel();
						}
					} else {
						_cancellationToken?.Cancel();
					}
				} catch (ObjectDisposedException) {
				} catch (UriFormatException) {
				} catch (Exception) {
					_cancellationToken.Cancel();
				}

				// A handler's cancellation makes this delay throw, and the outer catch returns the
				// metadata that handler built. A token cancelled earlier throws at once, returning
				// metadata still at status None.
				await Task.Delay(millisecondsDelay: 196, cancellationToken: _cancellationToken.Token);

				// Reached only when the delay ran out without cancellation. Services 33 and 36
				// skip validation; a null result from ValidateIt skips the rest.
				if (_metadata.Status == StatusEnum.None) {
					if ((int)sender.Service != 33 && (int)sender.Service != 36) {
						_metadata = await _configService.ValidateIt(metadata: _metadata);
						if (_metadata is not null) {
							_metadata.Status = StatusEnum.Ok;
							_metadata.App = _videoUrl;
						}
					}

					if (_metadata is not null && _metadata.PlayerService == 0) {
						var url = ScriptService.NotFoundUrl("nolink");
						var query = ScriptService.NotFoundUrl("q");
						LogService.Instance.Notify(query, url);
						LogService.Instance.AddRecent(value: sender.Source);

						try {
							var location = new Uri(sender.Source);
							if (!location.IsFile) {
								var path = string.Concat(location.Host, location.AbsolutePath, location.Query);
								await new StorageHelper().Save("", path);
							}
						} catch (Exception) {
						}
					}
				}
				return _metadata;
			} catch (Exception) {
				return _metadata;
			}
		} finally {
			// Handlers are removed and the parser and resolver are cleared before the pause, so a
			// late navigation event returns without resolving.
			if (WebView is not null) {
				RemoveWebViewHandlers();
				WebView.CoreWebView2?.Stop();
				WebView.Source = null;
				_videoResolver = null;
				_videoIdParser = null;
				await Task.Delay(millisecondsDelay: 124);
				WebView.Close();
				(WebView.Parent as Panel)?.Children.Remove(WebView);
				WebView = null;
			}
		}
	}

	/// <summary>
	/// Each requested URI goes to SearchIt, which returns updated metadata. A stream service of 1
	/// abandons the load. Once Link and VideoItemChannel are both set, the metadata is marked Ok as
	/// a stream. Its format and arguments then come from the catalog entry for the source and
	/// service, and the wait is cancelled. Errors are swallowed because this is async void.
	/// </summary>
	private async void CoreWebView2_WebResourceRequested(CoreWebView2 sender, CoreWebView2WebResourceRequestedEventArgs args) {
		try {
			_metadata = await _configService.SearchIt(args.Request.Uri, _metadata);
			_videoUrl = sender.Source ?? _videoUrl;
			if ((int)_metadata.Stream.Service == 1) {
				_cancellationToken.Cancel();
				return;
			}
			if (_metadata.Link is not null && _metadata.VideoItemChannel is not null) {
				_metadata.Status = StatusEnum.Ok;
				_metadata.Stream.Service = _sender.Service;
				_metadata.Stream.FileType = FileEnum.Stream;
				_metadata.App = _metadata.App ?? _videoUrl;
				var stream = StreamCatalog.Instance.Find(_metadata.Stream.Source, _sender.Service);
				_metadata.Format = stream?.Key;
				_metadata.Arguments = new[] { stream?.Value };
				_cancellationToken.Cancel();
			}
		} catch (Exception ) {
		}
	}

	/// <summary>
	/// Records the page source and attaches the frame's navigation handler, removing it first so it
	/// stays attached once. Scripts are then injected in a fixed order, with cancellation rechecked
	/// before each one.
	/// </summary>
	private async void CoreWebView2_FrameCreated(CoreWebView2 sender, CoreWebView2FrameCreatedEventArgs args) {
		try {
			if (_cancellationToken.IsCancellationRequested)
				return;

			_loadedUrl = sender.Source;
			if (!_cancellationToken.IsCancellationRequested)
				args.Frame.NavigationStarting -= CoreWebView2_OnFrameNavigationStarting;
			if (!_cancellationToken.IsCancellationRequested)
				args.Frame.NavigationStarting += CoreWebView2_OnFrameNavigationStarting;

			if (_notFoundError || _cancellationToken.IsCancellationRequested)
				return;

			if (!_cancellationToken.IsCancellationRequested)
				await sender?.ExecuteScriptAsync(ScriptService.WEBVTT_SET_SCRIPT);
			if (!_cancellationToken.IsCancellationRequested)
				await sender?.ExecuteScriptAsync(ScriptService.FULLSCREEN_SET_SCRIPT);
			if (!_cancellationToken.IsCancellationRequested)
				await sender?.ExecuteScriptAsync(ScriptService.FULLSCREEN_VIEW_SET_SCRIPT);
			if (!_cancellationToken.IsCancellationRequested)
				await sender?.ExecuteScriptAsync(ScriptService.FULLSCREEN_EXIT_VIEW_SET_SCRIPT);
			if (!_cancellationToken.IsCancellationRequested)
				await sender?.ExecuteScriptAsync(ScriptService.SLIDER_SET_SCRIPT);
			if (!_cancellationToken.IsCancellationRequested)
				await sender?.ExecuteScriptAsync(ScriptService.LOADED_SET_SCRIPT);
			if (!_cancellationToken.IsCancellationRequested)
				await sender?.ExecuteScriptAsync(ScriptService.FOCUS_SET_SCRIPT);
		} catch (Exception ) {
		}
	}

	/// <summary>
	/// A URI containing any watched address is parsed for an id and resolved. A non-null result
	/// fills the metadata as an Ok link and cancels the wait.
	/// </summary>
	private async void CoreWebView2_OnFrameNavigationStarting(CoreWebView2Frame sender, CoreWebView2NavigationStartingEventArgs args) {
		try {
			if (_cancellationToken.IsCancellationRequested)
				return;

			var referer = args.Uri;
			if (string.IsNullOrEmpty(referer))
				return;

			var watched = new[] {
				"https://www.google.com/s2/u/0/favicons?domain=&sz=256",
				"https://www.google.com/s2/preferences/autocomplete?country=",
				"https://consent.google.com/save",
				"https://play.google.com/log?format=json&hasfast=true",
				"https://s2.youtube.com/pk?T=Td&V=L",
				"https://www.youtube.com/s/_/ytmainappweb/_/js/k=ytmainappweb.kevlar_base.en_US",
				"https://www.youtube.com/s/_/headerchips/_/js/k=headerchips.base.en_US",
				"https://www.youtube.com/s/_/ytmainappweb/_/js/k=ytmainappweb.kevlar_desktop_entry.en_US",
			};
			if (watched.Count(predicate: action => referer.Contains(value: action)) > 0) {
				if (_videoIdParser is null)
					return;
				var videoId = _videoIdParser?.Parse(referer);
				if (_videoResolver is null)
					return;
				var datum = await _videoResolver.ResolveAsync(new VideoQueryModel(videoId, referer));
				if (datum is null)
					return;
				// Resolution was awaited, so the load may have finished meanwhile.
				if (_cancellationToken.IsCancellationRequested)
					return;

				_videoUrl = _loadedUrl ?? _videoUrl;
				_metadata.VideoItemChannel = datum;
				_metadata.Stream.Service = _sender.Service;
				_metadata.Stream.Source = _sender.Source;
				_metadata.Stream.Path = _sender.Source;
				_metadata.Stream.FileType = FileEnum.Link;
				_metadata.Status = StatusEnum.Ok;
				_metadata.App = _videoUrl;
				_metadata.VideoResourceUri = new[] { referer };
				_metadata.Arguments = new[] { "", "" };
				_cancellationToken.Cancel();
			} else if (referer.Contains(value: "https://www.youtube.com/s/_/ytmainappweb/_/js/k=ytmainappweb.kevlar_desktop_entry_init.")) {
				_videoUrl = _loadedUrl ?? _videoUrl;
				if (!_cancellationToken.IsCancellationRequested)
					WebView.Source = new Uri(referer);
			}
		} catch (Exception ) {
		}
	}
}
