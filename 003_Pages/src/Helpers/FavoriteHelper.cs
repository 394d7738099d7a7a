using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Windows.Storage;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;
using System;
using System.Text.RegularExpressions;
using System.Web;

namespace rallaLio.Helpers
{
	/// <summary>
	/// Opens player windows for themes, local paths, window handles, picked storage files and
	/// favorite folders. Each overload registers a key in ApplicationService.OpenedPaths and
	/// returns early when that key is already present, so one source gets at most one window.
	/// </summary>
	public class FavoriteHelper
	{
		/// <summary>
		/// Theme used only by the first overload; when it is null, that overload returns without
		/// opening anything.
		/// </summary>
		private readonly Themes _theme;
		/// <summary>
		/// HTML prefix placed in front of the newline-joined child entries in the Array branch of
		/// the folder overload.
		/// </summary>
		private string _imagesHtmlFormat = "<img src=\"{0}\" width=\"1\"/><img src=\"{1}\" width=\"1\"/>";
		public FavoriteHelper(Themes theme)
		{
			_theme = theme;
		}

		/// <summary>
		/// Opens the theme's player after fetching its metadata. It stops when there is no theme,
		/// when the thumbnail is already open, or when the metadata is missing or has status None.
		/// </summary>
		public async Task TrackFavoriteAsync(FavoriteModel favorite = null, string url = null)
		{
			try
			{
				try
				{
					// Set before any check. Every return and any swallowed exception pass through
					// the finally block, which clears the loader again.
					ApplicationService.Loader.IsActive = true;
					if (_theme == null)
					{
						return;
					}
					var thumbnail = _theme.Thumbnail_Url;
					// The thumbnail URL, not the video URL, is the key that prevents a duplicate
					// window for the theme.
					if (ApplicationService.OpenedPaths.Contains(thumbnail))
					{
						return;
					}
					var metadata = await _theme.GetMetadataAsync();
					if (metadata == null || metadata.Status == StatusEnum.None)
					{
						return;
					}
					if (favorite != null)
					{
						metadata.NavigatorFavorite = favorite;
						metadata.ActiveLinkNavigator = true;
					}
					// With no website or a youtube.com website, App takes the url argument, or the
					// channel Path when url is null.
					if (metadata.WebSite == null || metadata.WebSite.Contains("youtube.com"))
					{
						metadata.App = url ?? metadata.VideoItemChannel.Path;
					}
					var window = new PlayerWindow(metadata, thumbnail);
					// The key is added before the count check, so the new entry counts. With four
					// keys already open, this makes five, 5 > 4, and TrimPlayersAsync runs before
					// the window is added to Players.
					ApplicationService.OpenedPaths.Add(thumbnail);
					if (ApplicationService.OpenedPaths.Count > 4)
					{
						await ApplicationService.TrimPlayersAsync();
					}
					ApplicationService.Players.Add(window);
					await window.ShowAsync();
				}
				catch { }
			}
			finally
			{
				// A fixed 187 ms wait runs before the loader hides, on success, early return and
				// failure alike.
				await Task.Delay(187);
				ApplicationService.Loader.IsActive = false;
			}
		}

		/// <summary>
		/// Builds ready-to-play metadata directly from a path, with no metadata fetch. The path is
		/// the duplicate key, the single video resource, and both the Source and Path of the
		/// channel.
		/// </summary>
		public async Task TrackFavoriteAsync(string path, string fileName, string url)
		{
			try
			{
				try
				{
					ApplicationService.Loader.IsActive = true;
					if (ApplicationService.OpenedPaths.Contains(path))
					{
						return;
					}
					var metadata = new VideoMetadataModel();
					metadata.App = fileName;
					metadata.VideoResourceUri = new[] { path };
					// Empty, not null, so the metadata carries no audio tracks.
					metadata.AudioResourceUri = new string[0];
					metadata.Status = StatusEnum.Ready;
					metadata.MetadataWebSite = url;
					metadata.VideoItemChannel = new ServiceDatumModel();
					metadata.VideoItemChannel.Source = path;
					metadata.VideoItemChannel.Path = path;
					metadata.VideoItemChannel.FileType = FileEnum.Websites;
					metadata.VideoItemChannel.Service = ServicesEnum.File;
					var window = new PlayerWindow(metadata, path);
					ApplicationService.OpenedPaths.Add(path);
					ApplicationService.Players.Add(window);
					await window.ShowAsync();
				}
				catch { }
			}
			finally
			{
				await Task.Delay(187);
				ApplicationService.Loader.IsActive = false;
			}
		}

		/// <summary>
		/// Keys the window by the handle's string form. This overload has no loader and no try
		/// block, so exceptions from the window reach the caller.
		/// </summary>
		public async Task TrackFavoriteAsync(WindowsModel windows)
		{
			var handle = windows.Handle;
			var path = handle.ToString();
			if (ApplicationService.OpenedPaths.Contains(path))
			{
				return;
			}
			var window = new PlayerWindow(windows, path);
			ApplicationService.OpenedPaths.Add(path);
			ApplicationService.Players.Add(window);
			await window.ShowAsync();
		}

		public async Task TrackFavoriteAsync(IReadOnlyList<StorageFile> storageItems, FileEnum fileType, ServicesEnum serviceType)
		{
			try
			{
				try
				{
					// Returns before the loader is switched on, but the finally block still waits
					// and sets it inactive.
					if (storageItems == null || storageItems.Count() == 0)
					{
						return;
					}
					ApplicationService.Loader.IsActive = true;
					// Only the first file's path is used as the key, even when several files form
					// an album.
					var url = storageItems[0].Path;
					if (ApplicationService.OpenedPaths.Contains(url))
					{
						return;
					}
					var metadata = new VideoMetadataModel();
					// The status stays None while the fields are filled and becomes Ready only
					// after the album or single setup finishes.
					metadata.Status = StatusEnum.None;
					metadata.VideoItemChannel = new ServiceDatumModel();
					metadata.VideoItemChannel.Service = serviceType;
					metadata.VideoItemChannel.FileType = fileType;
					var isAlbum = false;
					// More than one file makes an album. For example, three files give three
					// thumbnails, each pairing its own path with its FileService URI, while the
					// window is keyed by the first path. A single file instead fills App,
					// VideoResourceUri and Source.
					if (storageItems.Count() > 1)
					{
						isAlbum = true;
					}
					if (isAlbum)
					{
						var thumbnails = new ObservableCollection<KeyValuePair<string, Uri>>();
						foreach (var item in storageItems)
						{
							thumbnails.Add(new KeyValuePair<string, Uri>(item.Path, new Uri(FileService.UriGet(item))));
						}
						metadata.Thumbnails = thumbnails;
					}
					else
					{
						metadata.App = storageItems[0].Path;
						metadata.VideoResourceUri = new[] { FileService.UriGet(storageItems[0]) };
						metadata.VideoItemChannel.Source = FileService.UriGet(storageItems[0]);
					}
					metadata.IsAlbum = isAlbum;
					metadata.Status = StatusEnum.Ready;
					if (ApplicationService.OpenedPaths.Contains(url))
					{
						return;
					}
					var window = new PlayerWindow(metadata, url);
					ApplicationService.OpenedPaths.Add(url);
					ApplicationService.Players.Add(window);
					await window.ShowAsync();
				}
				catch { }
			}
			finally
			{
				await Task.Delay(187);
				ApplicationService.Loader.IsActive = false;
			}
		}

		/// <summary>
		/// Opens a folder favorite as an album. The favorite's Title is the window key and App. The
		/// first child's service type chooses the branch, and only children of a matching type
		/// contribute entries.
		/// </summary>
		public async Task TrackFavoriteAsync(FavoriteModel favorite)
		{
			if (favorite == null || !favorite.IsFolder || favorite.Children == null || favorite.Children.Count < 1)
			{
				return;
			}
			var lastHistory = favorite.Children.FirstOrDefault();
			if (lastHistory == null)
			{
				return;
			}
			var services = lastHistory.ServiceType;
			// YOUTUBE maps to Videos and every other service maps to Websites. The result becomes
			// the channel FileType.
			var type = GetFileEnum(services);
			if (type == null)
			{
				return;
			}
			var url = favorite.Title;
			if (ApplicationService.OpenedPaths.Contains(url))
			{
				return;
			}
			var extensionService = new ExtensionService();
			string[] resources = null;
			ObservableCollection<KeyValuePair<string, Uri>> thumbnails = null;
			var count = 0;
			switch (services)
			{
				case ServicesEnum.Array:
					// Array children are URL-decoded, stripped of fixed patterns and joined with
					// newlines. The prefix plus this text becomes the single video resource, and
					// thumbnails stay null.
					var extraPath = string.Empty;
					foreach (var item in favorite.Children)
					{
						if (item.ServiceType == ServicesEnum.Array)
						{
							var decoder = HttpUtility.UrlDecode(item.URL);
							decoder = decoder.Replace("<unreadable-1>", string.Empty).Trim();
							decoder = decoder.Replace("<unreadable-2>", string.Empty).Trim();
							decoder = decoder.Replace("<unreadable-3>", string.Empty).Trim();
							decoder = Regex.Replace(decoder, "<unreadable-4>", string.Empty);
							decoder = Regex.Replace(decoder, "<unreadable-5>", string.Empty);
							extraPath = string.Concat(extraPath, decoder, "\n");
							count++;
						}
					}
					resources = new[] { string.Concat(_imagesHtmlFormat, extraPath) };
					break;
				case ServicesEnum.MediaAudio:
				case ServicesEnum.Images:
				case ServicesEnum.Pdf:
				case ServicesEnum.TextEditor:
				case ServicesEnum.Document:
				case ServicesEnum.Database:
					// File-like children are URL-decoded and stripped of bold tags. They are then
					// resolved through ExtensionService, where a known extension's Path replaces
					// the text before PathGet, and keyed by the child title.
					thumbnails = new ObservableCollection<KeyValuePair<string, Uri>>();
					foreach (var item in favorite.Children)
					{
						if (item.ServiceType == ServicesEnum.Pdf || item.ServiceType == ServicesEnum.MediaAudio || item.ServiceType == ServicesEnum.Images || item.ServiceType == ServicesEnum.Database || item.ServiceType == ServicesEnum.TextEditor || item.ServiceType == ServicesEnum.Document)
						{
							var decoder = HttpUtility.UrlDecode(item.URL);
							decoder = decoder.Replace("<b>", string.Empty);
							decoder = decoder.Replace("</b>", string.Empty);
							decoder = decoder.Replace("<strong>", string.Empty);
							var extension = extensionService.ExtensionGet(decoder);
							if (extension != null)
							{
								decoder = extension.Path;
							}
							decoder = extensionService.PathGet(decoder);
							thumbnails.Add(new KeyValuePair<string, Uri>(item.Title, new Uri(decoder)));
							count++;
						}
					}
					break;
				case ServicesEnum.YOUTUBE:
				case ServicesEnum.WEB:
					// Web children keep the decoded URL as is. A value that new Uri rejects
					// throws, and nothing in this method catches it.
					thumbnails = new ObservableCollection<KeyValuePair<string, Uri>>();
					foreach (var item in favorite.Children)
					{
						if (item.ServiceType == ServicesEnum.YOUTUBE || item.ServiceType == ServicesEnum.WEB)
						{
							var decoder = HttpUtility.UrlDecode(item.URL);
							decoder = decoder.Replace("<b>", string.Empty);
							decoder = decoder.Replace("</b>", string.Empty);
							decoder = decoder.Replace("<strong>", string.Empty);
							thumbnails.Add(new KeyValuePair<string, Uri>(item.Title, new Uri(decoder)));
							count++;
						}
					}
					break;
				// Other service types of the first child open nothing.
				default:
					return;
			}
			// Zero means no child shared a branch's service types, so no window opens.
			if (count <= 0)
			{
				return;
			}
			var metadata = new VideoMetadataModel();
			metadata.IsAlbum = true;
			metadata.VideoResourceUri = resources;
			metadata.Thumbnails = thumbnails;
			metadata.App = url;
			metadata.Status = StatusEnum.Ready;
			metadata.AudioResourceUri = new string[0];
			var channel = new ServiceDatumModel();
			channel.Service = services;
			channel.FileType = type.Value;
			metadata.VideoItemChannel = channel;
			var window = new PlayerWindow(metadata, url);
			// Unlike the theme overload, this one does not trim existing players when many are
			// open.
			ApplicationService.OpenedPaths.Add(url);
			ApplicationService.Players.Add(window);
			await window.ShowAsync();
		}
		
		private FileEnum? GetFileEnum(ServicesEnum services)
		{
			try
			{
				return services switch
				{
					ServicesEnum.YOUTUBE => FileEnum.Videos,
					_ => FileEnum.Websites,
				};
			}
			catch { }
			return null;
		}
	}
}
