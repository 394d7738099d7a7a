using DependencyUpdater.Controllers;
using DependencyUpdater.Models;
using Program.Tests.Support;
using Xunit;

namespace Program.Tests.DependencyUpdater;

public class AppVersionControllerTests
{
    private const string AppsData = """
        {
          "newVersion": { "DATE": "2026-11-30T00:00:00+00:00", "DESCRIBE": "Faster radio", "TITLE": "Program 2.1", "URL": "https://example.org/download", "VERSION": "2.1.0" },
          "newsLetter": [],
          "othersApp": [ { "MEDIA_URL": "https://example.org/a.png", "TITLE": "Other app", "URL": "https://example.org/other" } ]
        }
        """;

    [Fact]
    public async Task CheckVersionHandsTheNewVersionAndOtherAppsOnlyOnceDownloaded()
    {
        bool available = false;
        // && binds tighter than ?:, so both the path and the flag must hold. Until available is
        // set, every request gets a 500.
        using var host = new LoopbackServer(r => r.PathAndQuery == "/AppsDataJson/AppsData.json" && available ? (200, AppsData) : (500, "down"));
        // The controller's host comes from this variable, so its requests reach the loopback
        // server.
        Environment.SetEnvironmentVariable("DEPENDENCYUPDATER_HOST", host.BaseUrl);
        NewVersionModel? newVersion = null;
        OthersAppModel[]? others = null;

        // a failed download hands nothing on
        await new AppVersionController().OnCheckVersion(v => newVersion = v, a => others = a);
        Assert.Null(newVersion);
        Assert.Null(others);

        available = true;
        await new AppVersionController().OnCheckVersion(v => newVersion = v, a => others = a);

        Assert.Equal("2.1.0", newVersion!.VERSION);
        Assert.Equal(new DateTimeOffset(2026, 11, 30, 0, 0, 0, TimeSpan.Zero), newVersion.DATE);
        Assert.Equal("Other app", Assert.Single(others!).TITLE);
        // The request carries "token " plus the versions.json URL on the same host as its
        // Authorization header.
        Assert.Equal("token " + host.BaseUrl + "/DependencyUpdater/versions.json", host.Requests.Last().Headers["Authorization"]);
    }

    [Fact]
    public async Task PartnerStatusFindsOnePartner()
    {
        // Only PartnerStatus.json exists here. An id missing from the list gives null rather than
        // an error.
        using var host = new LoopbackServer(r => r.PathAndQuery == "/GoogleAd/PartnerStatus.json"
            ? (200, """[ { "id": "BdSession", "status": true }, { "id": "Other", "status": false } ]""")
            : (404, ""));
        Environment.SetEnvironmentVariable("DEPENDENCYUPDATER_HOST", host.BaseUrl);
        var controller = new AppVersionController();

        var partner = await controller.OnCheckPartnerStatus("BdSession");

        Assert.True(partner!.Status);
        Assert.Null(await controller.OnCheckPartnerStatus("Unknown"));
    }
}
