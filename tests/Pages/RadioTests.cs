using Program.Tests.Support;
using rallaLio.Enums;
using rallaLio.ViewModels;
using Xunit;

namespace Program.Tests.Pages;

public class RadioTests
{
    private static LoopbackServer StartDirectory(Func<string, string?> reply)
    {
        var server = new LoopbackServer(r => reply(r.PathAndQuery) is string body ? (200, body) : (500, """{"error":500}"""));
        Environment.SetEnvironmentVariable("RADIO_API_URL", server.BaseUrl + "/");
        return server;
    }

    [Fact]
    public async Task FiltersTopStationsSearchAndLink()
    {
        using var directory = StartDirectory(path => path switch
        {
            "/json/countries" => """[ { "name": "France", "stationcount": 12 }, { "name": "Japan", "stationcount": 3 } ]""",
            "/json/languages" => """[ { "name": "french", "iso_639": "fr", "stationcount": 10 } ]""",
            "/json/stations/topclick/100" => """[ { "stationuuid": "u1", "name": "Top One", "url": "http://stream/1", "favicon": "http://img/1.png", "homepage": "http://top.one", "tags": "pop,news" } ]""",
            "/json/stations/search?name=jazz%20fm&country=France&language=french&hidebroken=true" => """[ { "stationuuid": "u2", "name": "Jazz FM", "tags": "jazz" } ]""",
            "/json/stations/byuuid/42" => """[ { "stationuuid": "u42", "name": "Station 42", "homepage": "http://s42" } ]""",
            "/json/url/42" => """{ "ok": true, "message": "retrieved station url", "stationuuid": "u42", "name": "Station 42", "url": "http://stream/42" }""",
            _ => null,
        });
        var viewModel = new RadioPageViewModel();
        RadioPageViewModel.FilterCountry_Cache = RadioPageViewModel.FilterGenre_Cache = null!;

        await viewModel.LoadFilterCache();
        var top = Assert.Single(await viewModel.GetStation());
        var found = Assert.Single(await viewModel.GetStation("jazz fm", ["France"], ["french"], "&hidebroken=true"));

        Assert.Equal(new[] { "France", "Japan" }, RadioPageViewModel.FilterCountry_Cache!.Select(f => f.Name));
        Assert.Equal((FilterType.Genre, "french"), (RadioPageViewModel.FilterGenre_Cache![0].FilterType, RadioPageViewModel.FilterGenre_Cache[0].Name));
        Assert.Equal(("Top One", "http://img/1.png", "http://top.one"), (top.Title, top.Logo, top.Homepage));
        Assert.Equal(new[] { "pop", "news" }, top.Tags);
        Assert.Equal("Jazz FM", found.Title);
        Assert.Equal("http://s42", (await viewModel.GetStation(42, 0)).Homepage);
        Assert.Equal("http://stream/42", (await viewModel.GetStationSource(42, 0)).Url);
    }

    [Fact]
    public async Task EmptyFiltersAreNotSent()
    {
        using var directory = StartDirectory(path => path == "/json/stations/search?name=rock&country=&language=" ? "[]" : null);

        Assert.Empty(await new RadioPageViewModel().GetStation("rock", [], [], null!));
    }

    [Fact]
    public async Task FailedRequestsGiveNull()
    {
        using var directory = StartDirectory(path => path == "/json/stations/byuuid/7" ? "[]" : null);
        var viewModel = new RadioPageViewModel();

        Assert.Null(await viewModel.FilterCountry());
        Assert.Null(await viewModel.GetStationSource(7, 0));
        Assert.Null(await viewModel.GetStation(7, 0));
    }
}
