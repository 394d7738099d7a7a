using System.Collections.ObjectModel;
using System.Reflection;
using GAAnalytics.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using rallaLio.Enums;
using rallaLio.Helpers;
using rallaLio.Models;
using rallaLio.Pages;
using rallaLio.PagesViewModel;
using rallaLio.Services;
using rallaLio.Views;
using Xunit;

namespace Program.Tests.Pages;

public class FavoritesTests
{
    /// <summary>
    /// XDG_DATA_HOME is process-wide. Each test points it at a new empty folder, so no data is
    /// shared between tests.
    /// </summary>
    private static string UseFreshDataFolder()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        return Path.Combine(folder, "rallaLio");
    }

    private static FavoriteModel Video(string title, string url, ServicesEnum service = ServicesEnum.YOUTUBE, string? id = null)
        => new() { Title = title, URL = url, ServiceType = service, VideoUrlId = id };

    [Fact]
    public async Task FavouritesAndRecentsAreKeptAndLoadedAgain()
    {
        string folder = UseFreshDataFolder();
        var folderOfFavorites = new FavoriteModel { Title = "Music", Children = new() { Video("Song", "https://www.youtube.com/watch?v=s1") } };
        ApplicationService.FavoriteCollection = new() { folderOfFavorites, Video("Talk", "https://example.org/talk", ServicesEnum.URL) };
        ApplicationService.Recents = new() { Video("Seen", "https://example.org/seen", ServicesEnum.URL) };
        ApplicationService.AppSettingModel = new AppSettingModel { Resolution = "HD" };
        ApplicationService.Gamodel = new GoogleAnalitycsModel { ClientId = "client-1" };

        await ApplicationService.PersistAllAsync();

        var storage = new StorageHelper();
        var favorites = await storage.Load<ObservableCollection<FavoriteModel>>("myFavorites");
        Assert.Equal(new[] { "Music", "Talk" }, favorites.Select(f => f.Title));
        Assert.Equal("Song", Assert.Single(favorites[0].Children!).Title);
        // After loading, an entry with children counts as a folder.
        Assert.True(favorites[0].IsFolder);
        Assert.Equal("Seen", Assert.Single(await storage.Load<ObservableCollection<FavoriteModel>>("myRecents")).Title);
        Assert.Equal("HD", (await storage.Load<AppSettingModel>("appSetting")).Resolution);
        Assert.Equal("client-1", (await storage.Load<GoogleAnalitycsModel>("ga-4.0")).ClientId);

        // the favourites file of the earlier versions replaces them at load
        File.WriteAllText(Path.Combine(folder, "bpe_fav.txt"), JsonConvert.SerializeObject(new[] { Video("Old", "https://example.org/old", ServicesEnum.URL) }));
        // The result lands in ApplicationService.FavoriteCollection, which is what the check
        // reads.
        await storage.LoadFavorites<ObservableCollection<FavoriteModel>>("myFavorites");
        Assert.Equal("Old", Assert.Single(ApplicationService.FavoriteCollection).Title);
    }

    [Fact]
    public async Task QuickSuccessiveSavesLeaveTheFileWhole()
    {
        UseFreshDataFolder();
        var storage = new StorageHelper();
        for (int round = 0; round < 5; round++)
        {
            // Each URL is 10,000 characters, so each save takes long enough for the writes to
            // overlap. Twenty removals from 21 leave only "Video 20".
            var favorites = new ObservableCollection<FavoriteModel>(Enumerable.Range(0, 21).Select(i => Video("Video " + i, "https://example.org/" + new string('v', 10000))));

            // ToList starts all twenty saves before any is awaited. Each one serializes the same
            // collection, which shrinks as the next save starts.
            await Task.WhenAll(Enumerable.Range(1, 20).Select(i =>
            {
                favorites.RemoveAt(0);
                return storage.Save("myFavorites", favorites);
            }).ToList());

            // The file must hold one complete JSON document matching the last state, not a mix of
            // writes.
            Assert.Equal("Video 20", Assert.Single(await storage.Load<ObservableCollection<FavoriteModel>>("myFavorites")).Title);
        }
    }

    [Fact]
    public async Task FolderChangesAreKeptAndATappedChildPlaysItsOwnStreamAfterARestart()
    {
        UseFreshDataFolder();
        var storage = new StorageHelper();
        await storage.Save("myFavorites", new[] { new FavoriteModel { Title = "Music", Children = new() { Video("One", "https://example.org/one.mp3", ServicesEnum.URL) } } });
        try { await ApplicationService.LoadCollectionsAsync(); }
        catch (Exception) { } // off Windows its save timers can't be made; the favourites are loaded and followed before

        // Adding a child after loading must itself trigger a save of the favourites.
        ApplicationService.FavoriteCollection.Single().Children!.Add(Video("Two", "https://example.org/two.mp3", ServicesEnum.URL));
        // Importing one channel name must add a "DAILYMOTION subscriptions" folder holding one
        // child.
        await new SubscriptionImporter(null).ImportAsync("someone\n", ServicesEnum.DAILYMOTION);
        await storage.Save("probe", 0); // saves run one at a time: those started before it are done

        var saved = await storage.Load<ObservableCollection<FavoriteModel>>("myFavorites");
        Assert.Single(saved.Single(f => f.Title == "DAILYMOTION subscriptions").Children!);
        var two = saved.Single(f => f.Title == "Music").Children!.Last();
        var metadata = await Themes.FromFolder(two.Parent, two).GetMetadataAsync();
        Assert.Equal(new[] { "https://example.org/two.mp3" }, metadata.VideoResourceUri);
        Assert.False(metadata.IsAlbum);
        Assert.Equal(two.URL, metadata.VideoItemChannel.Source); // favourited again from its video window
        // Each child of a folder must get its own thumbnail, not the folder's first.
        Assert.NotEqual(Themes.FromFolder(two.Parent, two.Parent!.Children![0]).Thumbnail_Url, Themes.FromFolder(two.Parent, two).Thumbnail_Url);
    }

    [Fact]
    public async Task EachDroppedM3uMakesAFolderOfAllItsAddresses()
    {
        ApplicationService.FavoriteCollection = new();
        var dropTarget = new FavoriteAddModel();
        async Task Drop(string text)
        {
            // The private methods are found by name, so renaming them breaks this test only when
            // it runs.
            object data = typeof(FavoriteAddModel).GetMethod("ParseM3U", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(dropTarget, new object[] { text })!;
            await (Task)typeof(FavoriteAddModel).GetMethod("DoImportM3U", BindingFlags.NonPublic | BindingFlags.Instance, new[] { data.GetType() })!.Invoke(dropTarget, new[] { data })!;
        }

        await Drop("#EXTM3U\nhttp://one.test/stream\nhttp://two.test/stream\n");
        await Drop("#EXTM3U\nhttp://three.test/stream\n");
        // Dropping the same list again must not add a third folder.
        await Drop("#EXTM3U\nhttp://one.test/stream\nhttp://two.test/stream\n");

        Assert.Equal(2, ApplicationService.FavoriteCollection.Count);
        Assert.Equal(new[] { "http://one.test/stream", "http://two.test/stream" }, ApplicationService.FavoriteCollection[0].Children!.Select(f => f.URL));
        Assert.Equal("http://three.test/stream", Assert.Single(ApplicationService.FavoriteCollection[1].Children!).URL);

        // a playlist of several addresses keeps them all, and imported again replaces them
        var playlist = new PlaylistImportData("list", new() { "http://one.test/a", "http://two.test/b" });
        await new PlaylistImporter().ImportAndReplacePlaylist(playlist, ServicesEnum.URL, "list-id", "http://list.test/p.m3u");
        // Importing the same playlist twice must replace its folder, not add the addresses twice.
        await new PlaylistImporter().ImportAndReplacePlaylist(playlist, ServicesEnum.URL, "list-id", "http://list.test/p.m3u");
        Assert.Equal(playlist.Urls, ApplicationService.FavoriteCollection[2].Children!.Select(f => f.URL));
    }

    [Fact]
    public async Task NothingSavedLoadsEmpty()
    {
        UseFreshDataFolder();

        var favorites = await new StorageHelper().Load<ObservableCollection<FavoriteModel>>("myFavorites");

        Assert.Empty(favorites);
    }

    [Fact]
    public void FavouriteOfAServiceIsFoundByItsVideoId()
    {
        ApplicationService.FavoriteCollection = new()
        {
            new FavoriteModel { Title = "Folder", Children = new() { Video("Clip", "https://www.youtube.com/watch?v=abc123", ServicesEnum.YOUTUBE, "abc123") } },
            Video("Page", "https://example.org/page", ServicesEnum.WEB, "page"),
        };
        var viewModel = new FavoritePageViewModel();

        var found = viewModel.GetFavoriteIdAndFullUrl("abc123", ServicesEnum.YOUTUBE);

        Assert.Equal(new KeyValuePair<string, string>("abc123", "https://www.youtube.com/watch?v=abc123"), found);
        // The same id under another service must not match, even though the WEB item also has an
        // id.
        Assert.Null(viewModel.GetFavoriteIdAndFullUrl("abc123", ServicesEnum.WEB));
        Assert.Null(viewModel.GetFavoriteIdAndFullUrl("abc123", ServicesEnum.RADIO));
    }

    [Fact]
    public async Task HistoryActionsExportKeepAndRemove()
    {
        string home = Directory.CreateTempSubdirectory().FullName;
        // HOME is process-wide, so the earlier value is restored in finally even if an assert
        // fails.
        string? previousHome = Environment.GetEnvironmentVariable("HOME");
        Environment.SetEnvironmentVariable("HOME", home);
        Directory.CreateDirectory(Path.Combine(home, "Documents"));
        try
        {
            var video = Video("A \"quoted\" video", "https://example.org/v1", ServicesEnum.URL);
            ApplicationService.Recents = new() { video };
            ApplicationService.FavoriteCollection = new();

            await ItemActionHelper.ExecuteAsync(video.URL, "ExportJSONCmd");
            await ItemActionHelper.ExecuteAsync(video.URL, "ExportCSVCmd");
            await ItemActionHelper.ExecuteAsync(video.URL, "AddPlayListFolder");
            await ItemActionHelper.ExecuteAsync(video.URL, "Remove");
            // Removing an address that is in neither list must not throw.
            await ItemActionHelper.ExecuteAsync("https://example.org/unknown", "Remove");
            // An address not among the recents is added under the given title.
            await ItemActionHelper.ExecuteAsync("https://radio.example/stream", "AddPlayListFolder", "A station");

            string json = File.ReadAllText(Directory.GetFiles(ItemActionHelper.ExportFolder, "*.json").Single());
            Assert.Equal("https://example.org/v1", (string)JObject.Parse(json)["URL"]!);
            string csv = File.ReadAllLines(Directory.GetFiles(ItemActionHelper.ExportFolder, "*.csv").Single())[1];
            // Index 1 skips the first line. Quotes inside a quoted field are doubled.
            Assert.StartsWith("\"A \"\"quoted\"\" video\",\"https://example.org/v1\"", csv);
            Assert.Equal(new[] { "https://example.org/v1", "https://radio.example/stream" }, ApplicationService.FavoriteCollection.Select(f => f.URL));
            // Remove took the video out of the recents.
            Assert.Empty(ApplicationService.Recents);
        }
        finally
        {
            Environment.SetEnvironmentVariable("HOME", previousHome);
        }
    }

    [Fact]
    public async Task ImportedFavouritesSkipThoseAlreadyKept()
    {
        ApplicationService.FavoriteCollection = new() { Video("Kept", "https://example.org/kept", ServicesEnum.URL) };
        string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "favorites.json");
        File.WriteAllText(file, JsonConvert.SerializeObject(new[] { Video("Kept again", "https://example.org/kept", ServicesEnum.URL), Video("New", "https://example.org/new", ServicesEnum.URL) }));

        int added = await DataImport.ImportAsync(file);

        // Only the item with a new URL counts; the one whose URL is already kept is skipped,
        // whatever its title.
        Assert.Equal(1, added);
        Assert.Equal(new[] { "Kept", "New" }, ApplicationService.FavoriteCollection.Select(f => f.Title));
    }
}
