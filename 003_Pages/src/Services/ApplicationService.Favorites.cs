using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Interfaces;
using rallaLio.Models;

namespace rallaLio.Services;

public partial class ApplicationService
{
	/// <summary>The main page's ring that shows something is loading</summary>
	public static ProgressRing Loader { get; set; }

	/// <summary>The main page, which shows the app's messages</summary>
	public static uMainPageControl MainPageControl { get; set; }

	/// <summary>
	/// Writes only to the debug output, under the category "rallaLio".
	/// </summary>
	public static readonly ILogger log = LoggerFactory.Create(builder => builder.AddDebug()).CreateLogger("rallaLio");

	public const string UserAgentFireFox = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:128.0) Gecko/20100101 Firefox/128.0";

	/// <summary>The paths of what the open player windows play</summary>
	public static readonly List<string> OpenedPaths = new();

	/// <summary>
	/// Kept in step with OpenedPaths: the same index is the same window, oldest first.
	/// </summary>
	public static readonly List<PlayerWindow> Players = new();

	/// <summary>
	/// Closes the oldest player windows, so that four stay open
	/// </summary>
	public static Task TrimPlayersAsync()
	{
		// Stops with at most three windows open, so a window added after this makes four.
		while (Players.Count >= 4)
		{
			PlayerWindow oldest = Players[0];
			// Both lists drop index 0 together, so their indexes keep matching.
			Players.RemoveAt(0);
			OpenedPaths.RemoveAt(0);
			oldest.Close();
		}

		// All the work is synchronous, so the task is already complete.
		return Task.CompletedTask;
	}

	// The favourites of each service, by the id of their video
	public static Dictionary<string, FavoriteModel> OpenloadFavorites => FavoritesOf(ServicesEnum.Openload);
	public static Dictionary<string, FavoriteModel> YouTubeFavorites => FavoritesOf(ServicesEnum.YOUTUBE);
	public static Dictionary<string, FavoriteModel> AparatFavorites => FavoritesOf(ServicesEnum.Aparat);
	public static Dictionary<string, FavoriteModel> TelewebionFavorites => FavoritesOf(ServicesEnum.Telewebion);
	public static Dictionary<string, FavoriteModel> RubikaFavorites => FavoritesOf(ServicesEnum.Rubika);
	public static Dictionary<string, FavoriteModel> FileFavorites => FavoritesOf(ServicesEnum.File);
	public static Dictionary<string, FavoriteModel> NasimuFavorites => FavoritesOf(ServicesEnum.Nasimu);
	public static Dictionary<string, FavoriteModel> WebTvFavorites => FavoritesOf(ServicesEnum.WebTv);
	public static Dictionary<string, FavoriteModel> WebFavorites => FavoritesOf(ServicesEnum.WEB);
	public static Dictionary<string, FavoriteModel> OtherFavorites => FavoritesOf(ServicesEnum.Other);

	/// <summary>
	/// Builds a new dictionary on every read, so changes made to it are not kept. Favourites nested
	/// in folders count too.
	/// </summary>
	private static Dictionary<string, FavoriteModel> FavoritesOf(ServicesEnum service)
	{
		var favorites = new Dictionary<string, FavoriteModel>();
		foreach (FavoriteModel favorite in Flatten(FavoriteCollection))
		{
			// Items with no video id are left out. When two share an id, the first met in the walk
			// is kept, and a folder comes before its children.
			if (favorite.ServiceType == service && favorite.VideoUrlId != null)
				favorites.TryAdd(favorite.VideoUrlId, favorite);
		}
		return favorites;
	}

	/// <summary>
	/// Depth first, each item before its children: a folder F holding A and B gives F, A, B. A null
	/// collection or null Children gives nothing.
	/// </summary>
	private static IEnumerable<FavoriteModel> Flatten(IEnumerable<FavoriteModel> favorites)
		=> favorites?.SelectMany(favorite => Flatten(favorite.Children).Prepend(favorite)) ?? Enumerable.Empty<FavoriteModel>();
}
