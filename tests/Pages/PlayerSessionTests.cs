using Program.Tests.Support;
using rallaLio.Enums;
using rallaLio.Logic;
using rallaLio.Models;
using uPlayer.LatestLibrariesCheck;
using Xunit;

namespace Program.Tests.Pages;

public class PlayerSessionTests
{
    [Fact]
    public async Task SessionReadsWhatIsSavedAndLocked()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Settings are read from rallaLio/config under XDG_DATA_HOME; a new empty folder starts
        // with nothing saved.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        string config = Path.Combine(folder, "rallaLio", "config");

        var first = new VideoLogic(new VideoMetadataModel { ID = "v1" }, "title");
        await first.InitializeTasks();
        Assert.False(first.HasSavedFavorite);
        // The first start writes playlist.json even when nothing was saved.
        Assert.True(File.Exists(Path.Combine(config, "playlist.json")));

        // v1 is both in the playlist and inside a group item, which sets both flags below.
        File.WriteAllText(Path.Combine(config, "playlist.json"), """{"Playlist":[{"Id":"v1"}],"Model":{"Groups":[{"Items":[{"Id":"f","Items":[{"Id":"v1"}]}]}]}}""");
        File.WriteAllText(Path.Combine(config, "config.json"), """{"Volume":55,"Transparency":{"Normal":{"Value":40}}}""");
        var saved = new VideoLogic(new VideoMetadataModel { ID = "v1" }, "title");
        var changed = new List<string?>();
        saved.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        await saved.InitializeTasks();
        // Each flag raises PropertyChanged once, HasSavedFavorite before HasLocked.
        Assert.Equal(new[] { "HasSavedFavorite", "HasLocked" }, changed);
        Assert.True(saved.HasSavedFavorite);
        Assert.True(saved.HasLocked);
        // Transparency is read from the nested Normal.Value.
        Assert.Equal(40, saved.TransparencyValue);
        Assert.Equal(55, saved.VOLUME);

        var window = new VideoLogic(new WindowsModel { Handle = 42 }, "window");
        await window.InitializeTasks();
        // A window has no video id, so its handle 42 becomes the ID as a string.
        Assert.Equal("42", window.ID);
    }

    [Fact]
    public async Task DownloadedFileLandsInTheFolder()
    {
        using var server = new LoopbackServer(r => r.PathAndQuery == "/media/clip.mp4" ? (200, "VIDEO") : (404, ""));
        string folder = Directory.CreateTempSubdirectory().FullName;

        await new FileDownloadManager(new FavoriteShareDatumModel { SHARE_URL = server.BaseUrl + "/media/clip.mp4", ServiceType = ServicesEnum.TWITTER }, folder).getlink();

        // The file is named after the last segment of the URL path.
        Assert.Equal("VIDEO", File.ReadAllText(Path.Combine(folder, "clip.mp4")));
    }
}
