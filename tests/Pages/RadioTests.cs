using System.Collections.ObjectModel;
using Program.Tests.Support;
using rallaLio.Collections;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Navigation;
using rallaLio.Providers;
using rallaLio.ViewModels;
using Xunit;

namespace Program.Tests.Pages;

public class RadioTests
{
    /// <summary>
    /// Requests to a path the test did not list get a 500 with an error body, so an unexpected
    /// request yields no station data. RADIO_API_URL is set here, before any view model is created.
    /// </summary>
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
        // The filter caches are static and shared between tests. Nulling them makes
        // LoadFilterCache fill them from this server.
        RadioPageViewModel.FilterCountry_Cache = RadioPageViewModel.FilterGenre_Cache = null!;

        await viewModel.LoadFilterCache();
        var top = Assert.Single(await viewModel.GetStation());
        // The last argument is appended to the query as given, as the expected "&hidebroken=true"
        // path shows.
        var found = Assert.Single(await viewModel.GetStation("jazz fm", ["France"], ["french"], "&hidebroken=true"));

        Assert.Equal(new[] { "France", "Japan" }, RadioPageViewModel.FilterCountry_Cache!.Select(f => f.Name));
        Assert.Equal((FilterType.Genre, "french"), (RadioPageViewModel.FilterGenre_Cache![0].FilterType, RadioPageViewModel.FilterGenre_Cache[0].Name));
        Assert.Equal(("Top One", "http://img/1.png", "http://top.one"), (top.Title, top.Logo, top.Homepage));
        // The station's "tags" field is split on commas: "pop,news" gives two tags.
        Assert.Equal(new[] { "pop", "news" }, top.Tags);
        Assert.Equal("Jazz FM", found.Title);
        Assert.Equal("http://s42", (await viewModel.GetStation(42, 0)).Homepage);
        Assert.Equal("http://stream/42", (await viewModel.GetStationSource(42, 0)).Url);
    }

    [Fact]
    public async Task EmptyFiltersAreNotSent()
    {
        // Empty filter lists still send "country=" and "language=" with no value. A null extra
        // string appends nothing.
        using var directory = StartDirectory(path => path == "/json/stations/search?name=rock&country=&language=" ? "[]" : null);

        Assert.Empty(await new RadioPageViewModel().GetStation("rock", [], [], null!));
    }

    [Fact]
    public async Task FailedRequestsGiveNull()
    {
        // Only byuuid/7 answers, and with an empty array. Every other request gets a 500. Both the
        // empty list and the failed requests must come back as null.
        using var directory = StartDirectory(path => path == "/json/stations/byuuid/7" ? "[]" : null);
        var viewModel = new RadioPageViewModel();

        Assert.Null(await viewModel.FilterCountry());
        Assert.Null(await viewModel.GetStationSource(7, 0));
        Assert.Null(await viewModel.GetStation(7, 0));
    }

    /// <summary>
    /// A JSON array of count stations carrying only a name, "Station 1" to "Station count".
    /// </summary>
    private static string Stations(int count) => "[" + string.Join(",", Enumerable.Range(1, count).Select(i => $$"""{ "name": "Station {{i}}" }""")) + "]";

    // The page's load: its filters, then the top stations (no words, no filters) in one page only
    [Fact]
    public async Task PageLoadShowsFiltersAndTopStations()
    {
        using var directory = StartDirectory(path => path switch
        {
            "/json/countries" => """[ { "name": "France" } ]""",
            "/json/languages" => """[ { "name": "french" } ]""",
            "/json/stations/topclick/100" => Stations(25),
            _ => null,
        });
        RadioPageViewModel.FilterCountry_Cache = RadioPageViewModel.FilterGenre_Cache = null!;
        // No filters and null words select the top-click list instead of a search.
        var stations = new IncrementalLoadingCollection<RadioSource, RadioModel>(new RadioSource(new RadioSearch(new ObservableCollection<RadioFilterModel>(), null!)));

        await new NavigationInfo().InitializeAsync();
        await stations.LoadNextPageAsync();
        // The second load must not ask again: the top list is a single page, even with 25
        // stations, more than a search page of 20.
        await stations.LoadNextPageAsync();

        Assert.Equal(new[] { "France" }, RadiosProvider.Countries);
        Assert.Equal(new[] { "french" }, RadiosProvider.Genres);
        Assert.Equal(25, stations.Count);
        Assert.False(stations.HasMoreItems);
        Assert.Single(directory.Requests, r => r.PathAndQuery.StartsWith("/json/stations/"));
    }

    // Words and filters, page by page: a full page asks for the next, a shorter one is the last
    [Fact]
    public async Task SearchLoadsPageByPage()
    {
        // Search pages hold 20 stations, so the second request starts at offset 20.
        const string search = "/json/stations/search?name=jazz%20fm&country=France&language=french";
        using var directory = StartDirectory(path => path switch
        {
            search + "&offset=0&limit=20" => Stations(20),
            search + "&offset=20&limit=20" => Stations(3),
            _ => null,
        });
        var filters = new ObservableCollection<RadioFilterModel> { new(FilterType.Country, "France"), new(FilterType.Genre, "french") };
        var stations = new IncrementalLoadingCollection<RadioSource, RadioModel>(new RadioSource(new RadioSearch(filters, "jazz fm")));

        // A page of exactly 20 keeps HasMoreItems true. The page of 3 ends the list, for 23 in
        // all.
        Assert.Equal(20u, (await stations.LoadNextPageAsync()).Count);
        Assert.True(stations.HasMoreItems);
        Assert.Equal(3u, (await stations.LoadNextPageAsync()).Count);
        Assert.False(stations.HasMoreItems);
        Assert.Equal(23, stations.Count);
    }

    [Fact]
    public async Task SearchWithoutResults()
    {
        // A Genre filter alone fills "language=" and leaves "country=" empty. StartsWith allows
        // for the paging suffix that follows.
        using var directory = StartDirectory(path => path.StartsWith("/json/stations/search?name=nothing&country=&language=Japanese&") ? "[]" : null);
        var stations = new IncrementalLoadingCollection<RadioSource, RadioModel>(new RadioSource(new RadioSearch(new RadioFilterModel(FilterType.Genre, "Japanese"), "nothing")));

        await stations.LoadNextPageAsync();

        Assert.Empty(stations);
        Assert.False(stations.HasMoreItems);
    }
}
