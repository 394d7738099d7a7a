/*
 * Holds app-wide static state (settings, favorites, recents, linked accounts, caches and
 * services), runs the startup sequence, and writes the state to storage through StorageHelper
 * under fixed keys. FetchStartupSettings builds the dependency updater and token service, gets a
 * token, then runs StartupService. A change to the favorites or recents collection saves that
 * collection at once, and the two timer tick handlers save it again. PersistAllAsync stops any
 * running timer and then saves everything.
 */
using Authenticate.Models;
using Authenticate.Services;
using DependencyUpdater;
using GAAnalytics.Models;
using GAAnalytics.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
using rallaLio.Models;
using Windows.Storage;

namespace rallaLio.Services;

public partial class ApplicationService
{
	/// <summary>
	/// Storage keys: each persisted object is written under its own key, so loading code must use
	/// the same strings to read it back.
	/// </summary>
	private static readonly string _appSetting = "appSetting";
	private static readonly string _favoritesKey = "myFavorites";
	private static readonly string _recentsKey = "myRecents";
	private static string _googleAnalytics = "ga-4.0";
	public static StartupService Startup;
	public static AnalyticsSession GoogleAnalitycs4 { get; private set; }
	public static rallaLio.Models.AppSettingModel AppSettingModel;
	public static ObservableCollection<FavoriteModel> FavoriteCollection;
	private static DispatcherTimer _dispatcherFavoritesTimer;

	public static ObservableCollection<FavoriteModel> Recents;
	private static DispatcherTimer _dispatcherRecentsTimer;

	public static Dependency DependencyUpdater { get; private set; }

	public static HashSet<string> PinnedChannels;
	public static Dictionary<string, YoutubeCommentModel> CommentCache = new();

	public static GoogleAnalitycsModel Gamodel;

	private static AnalyticsSession _AnalyticsSession;

	public static Dictionary<Type, Page> PageCache = new();

	public static TokenService TokenService;

	public static ObservableCollection<AccountModel> LinkedAccounts;

	public static HashSet<string> CachedCommentReactions;

    private static YouTube.Data.Utils.ControllerWincache _controllerWinCache;

    public static YouTube.Data.Utils.ControllerWincache ControllerWindowCache
	{
		get {
			return _controllerWinCache; 
		}
		set { 
			_controllerWinCache = value; 
		}
	}

	private static bool _favoriteOpened = false;

	public static bool FavoriteOpened
	{
		get { return _favoriteOpened; }
		set { _favoriteOpened = value; }
	}

	public static string VLCCPath = "";
	public static int MediaVolume = 100;

	public static async Task FetchStartupSettings()
	{
		// The order matters: the token is fetched before the startup service is created and run.
		// Any exception is swallowed, so a failure part-way leaves later fields such as Startup
		// unset.
		try
		{
			// Both services get the main window's page and the saved theme, and fall back to
			// ElementTheme.Default while AppSettingModel is still null.
			DependencyUpdater = new Dependency(App.MainWindow.Content as Page, AppSettingModel?.Theme ?? ElementTheme.Default);

			TokenService = new TokenService(App.MainWindow.Content as Page, AppSettingModel?.Theme ?? ElementTheme.Default);

			await TokenService.GetTokenAsync();

			Startup = StartupService.Create();

			// Online parameters are fetched only when SettingsService.CheckNuLLValues reports the
			// current settings as incomplete.
			if (SettingsService.CheckNuLLValues(AppSettingModel))
			{
				await Startup.FetchOnlineParamAsync();
			}

			await Startup.RunAsync();
		}
		catch (Exception)
		{

		}
	}

	public static async Task PersistAllAsync()
	{
		// Pending timers are stopped first so a later tick does not write favorites or recents
		// again after this final save.
		if (_dispatcherFavoritesTimer is not null && _dispatcherFavoritesTimer.IsEnabled)
		{
			_dispatcherFavoritesTimer.Stop();
		}

		if (_dispatcherRecentsTimer is not null && _dispatcherRecentsTimer.IsEnabled)
		{
			_dispatcherRecentsTimer.Stop();
		}

		var playlistService = new StorageHelper();

		await playlistService.Save(_appSetting, AppSettingModel);

		await playlistService.Save(_googleAnalytics, Gamodel);

		await playlistService.Save(_favoritesKey, FavoriteCollection);

		await playlistService.Save(_recentsKey, Recents);
	}

	public static bool ContainsFavorite(FavoriteModel model)
	{
		return FavoriteCollection.Contains(model);
	}

	private static void FavoriteSaveOnTick()
	{
		// The save task is discarded, not awaited, so this method returns before the write
		// finishes.
		_ = new StorageHelper().Save(_favoritesKey, FavoriteCollection);

		_dispatcherFavoritesTimer?.Stop();
	}

	private static void Favorite_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		// Folder handling runs on the whole collection before each save.
		FollowFolders(FavoriteCollection);
		FavoriteSaveOnTick();
	}

	private static void SaveOnTick()
	{
		_ = new StorageHelper().Save(_recentsKey, Recents);

		_dispatcherRecentsTimer.Stop();
	}

	private static void Recents_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		SaveOnTick();
	}

	private static async void FavoritesTimer_Tick(object? sender, object e)
	{
		if (_dispatcherFavoritesTimer is null)
		{
			return;
		}

		// The timer is stopped before saving, so each start leads to a single save.
		_dispatcherFavoritesTimer.Stop();

		await new StorageHelper().Save(_favoritesKey, FavoriteCollection);
	}

	private static async void RecentsTimer_Tick(object? sender, object e)
	{
		if (_dispatcherRecentsTimer is null)
		{
			return;
		}

		_dispatcherRecentsTimer.Stop();

		await new StorageHelper().Save(_recentsKey, Recents);
	}
}
