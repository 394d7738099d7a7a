using GAAnalytics.Models;
using GAAnalytics.Services;
using Microsoft.UI.Xaml;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using rallaLio.Models;

namespace rallaLio.Services;

public partial class ApplicationService
{
	internal static string AppSettingKey => _appSetting;

	/// <summary>
	/// Loads the saved favourites and recents, saves them again when they change, and once soon after the start
	/// </summary>
	internal static async Task LoadCollectionsAsync()
	{
		var storage = new StorageHelper();

		// The handlers below attach to what these loads return, so neither result may be null.
		FavoriteCollection = await storage.Load<ObservableCollection<FavoriteModel>>(_favoritesKey);
		await storage.LoadFavorites<ObservableCollection<FavoriteModel>>(_favoritesKey);
		Recents = await storage.Load<ObservableCollection<FavoriteModel>>(_recentsKey);

		FavoriteCollection.CollectionChanged += Favorite_CollectionChanged;
		// Handlers go on nested folders too, so edits inside folders also save.
		FollowFolders(FavoriteCollection);
		Recents.CollectionChanged += Recents_CollectionChanged;

		// Each timer saves once after 30 seconds, and then its tick stops it.
		_dispatcherFavoritesTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
		_dispatcherFavoritesTimer.Tick += FavoritesTimer_Tick;
		_dispatcherFavoritesTimer.Start();

		_dispatcherRecentsTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
		_dispatcherRecentsTimer.Tick += RecentsTimer_Tick;
		_dispatcherRecentsTimer.Start();
	}

	/// <summary>
	/// A change inside a folder saves the favourites as a change of the top ones does
	/// </summary>
	private static void FollowFolders(ObservableCollection<FavoriteModel> favorites)
	{
		foreach (FavoriteModel folder in favorites.Where(favorite => favorite.IsFolder))
		{
			// The handler is removed before it is added, so a folder met again keeps a single
			// subscription.
			folder.Children.CollectionChanged -= Favorite_CollectionChanged;
			folder.Children.CollectionChanged += Favorite_CollectionChanged;
			// Goes down into nested folders at any depth.
			FollowFolders(folder.Children);
		}
	}

	/// <summary>
	/// Starts this run's analytics session for the saved analytics identity, and keeps the identity
	/// </summary>
	internal static async Task StartAnalyticsAsync()
	{
		Gamodel = await new StorageHelper().Load<GoogleAnalitycsModel>(_googleAnalytics);

		// The session is made from the saved model, so a stored identity carries over to this run.
		_AnalyticsSession = new AnalyticsService("YOUR_MEASUREMENT_ID", "YOUR_API_SECRET").CreateSession(Gamodel);
		GoogleAnalitycs4 = _AnalyticsSession;

		// The ids are written back so that PersistAllAsync saves them with the model.
		Gamodel.ClientId = _AnalyticsSession.ClientId;
		Gamodel.SessionId = _AnalyticsSession.SessionId;

		await GoogleAnalitycs4.StartSessionTrack();
	}
}
