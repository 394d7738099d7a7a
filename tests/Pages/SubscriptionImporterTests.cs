using Program.Tests.Support;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;
using Xunit;

namespace Program.Tests.Pages;

public class SubscriptionImporterTests
{
    [Fact]
    public async Task ExportedSubscriptionsBecomeAFolderPerService()
    {
        // FavoriteCollection is static. It is reset so folders left by other tests do not count.
        ApplicationService.FavoriteCollection = new();
        var importer = new SubscriptionImporter(null);

        // The header row is skipped. The quoted title with a comma stays one field, so 2 channels
        // are added.
        int youtube = await importer.ImportAsync("Channel Id,Channel Url,Channel Title\nUC1,http://www.youtube.com/channel/UC1,First\nUC2,http://www.youtube.com/channel/UC2,\"Second, with comma\"\n", ServicesEnum.YOUTUBE);
        int twitch = await importer.ImportAsync("""{ "data": [ { "broadcaster_login": "alpha", "broadcaster_name": "Alpha" } ] }""", ServicesEnum.TWITCH);
        // A bare name becomes a dailymotion.com address and a full address is kept. The blank
        // lines add nothing: 2 added.
        int dailymotion = await importer.ImportAsync("someone\nhttps://www.dailymotion.com/other\n\n", ServicesEnum.DAILYMOTION);
        // A channel already imported is not added again, so the count is 0.
        int again = await importer.ImportAsync("someone\n", ServicesEnum.DAILYMOTION);

        Assert.Equal((2, 1, 2, 0), (youtube, twitch, dailymotion, again));
        FavoriteModel youtubeFolder = ApplicationService.FavoriteCollection.Single(f => f.Title == "YOUTUBE subscriptions");
        Assert.Equal(new[] { "First", "Second, with comma" }, youtubeFolder.Children!.Select(c => c.Title));
        Assert.Equal("https://www.twitch.tv/alpha", ApplicationService.FavoriteCollection.Single(f => f.Title == "TWITCH subscriptions").Children!.Single().URL);
        Assert.Equal(new[] { "https://www.dailymotion.com/someone", "https://www.dailymotion.com/other" },
            ApplicationService.FavoriteCollection.Single(f => f.Title == "DAILYMOTION subscriptions").Children!.Select(c => c.URL));
    }

    [Fact]
    public async Task AWebCatalogIsReadFromItsAddress()
    {
        ApplicationService.FavoriteCollection = new();
        using var catalog = new LoopbackServer(r => r.PathAndQuery == "/catalog.txt" ? (200, "channel-one\nchannel-two\n") : (404, ""));

        // With null text the importer reads the address it was built with. A 404 adds nothing and
        // leaves a single folder.
        int added = await new SubscriptionImporter(new Uri(catalog.BaseUrl + "/catalog.txt")).ImportAsync(null, null);
        int none = await new SubscriptionImporter(new Uri(catalog.BaseUrl + "/missing.txt")).ImportAsync(null, null);

        Assert.Equal((2, 0), (added, none));
        Assert.Equal(2, ApplicationService.FavoriteCollection.Single().Children!.Count);
    }
}
