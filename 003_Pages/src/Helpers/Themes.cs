using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;

namespace rallaLio.Helpers
{
	/// <summary>
	/// The playlist a favourite is played in: the favourites of its folder, or the top ones, from the one tapped on
	/// </summary>
	public class Themes
	{
		private readonly FavoriteModel _folder;
		private readonly FavoriteModel _first;

		private Themes(FavoriteModel folder, FavoriteModel first)
		{
			_folder = folder;
			_first = first;
		}

		/// <summary>
		/// With neither a folder nor a first item, the key falls back to the text
		/// "FavoriteCollection", so all such plays share one window.
		/// </summary>
		public static Themes FromFolder(FavoriteModel folder, FavoriteModel first = null) => new Themes(folder, first);

		/// <summary>
		/// The key the player window of this playlist is known by
		/// </summary>
		public string Thumbnail_Url => _first?.URL ?? _folder?.URL ?? _folder?.Title ?? nameof(ApplicationService.FavoriteCollection);

		/// <summary>
		/// The playlist's items to play, the tapped one first: the player plays the first and lists the others
		/// </summary>
		public Task<VideoMetadataModel> GetMetadataAsync()
		{
			// Only non-folders with absolute URLs count. Items before the tapped one are dropped,
			// not moved: children A, B, C tapped on B give B, C. If the tapped one is filtered
			// out, the list is empty and Status is None.
			List<FavoriteModel> items = (_folder?.Children ?? ApplicationService.FavoriteCollection ?? new ObservableCollection<FavoriteModel>())
				.Where(item => item.IsNotFolder && Uri.IsWellFormedUriString(item.URL, UriKind.Absolute))
				.SkipWhile(item => _first != null && item != _first)
				.ToList();

			var metadata = new VideoMetadataModel
			{
				App = _first?.Title ?? _folder?.Title,
				Thumbnails = new ObservableCollection<KeyValuePair<string, Uri>>(items.Select(item => new KeyValuePair<string, Uri>(item.Title, new Uri(item.URL)))),
				VideoResourceUri = items.Select(item => item.URL).ToArray(),
				AudioResourceUri = new string[0],
				Status = items.Any() ? StatusEnum.Ready : StatusEnum.None,
			};
			string address = items.FirstOrDefault()?.URL;
			metadata.VideoItemChannel = new ServiceDatumModel { Source = address, Path = address };
			// WebSite is the first item's URL, null when the list is empty.
			metadata.WebSite = metadata.VideoItemChannel.Path;
			return Task.FromResult(metadata);
		}
	}
}
