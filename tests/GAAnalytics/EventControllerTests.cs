using GAAnalytics.Controllers;
using GAAnalytics.Models;
using GAAnalytics.Services;
using rallaLio.Services;
using Newtonsoft.Json.Linq;
using Program.Tests.Support;
using Xunit;

namespace Program.Tests.GAAnalytics;

public class EventControllerTests
{
    private static LoopbackServer StartCollector()
    {
        // Every request gets 204, and the variable makes the analytics code post here.
        var collector = new LoopbackServer(_ => (204, ""));
        Environment.SetEnvironmentVariable("GAANALYTICS_COLLECTOR", collector.BaseUrl);
        return collector;
    }

    /// <summary>
    /// Flattens all posted bodies into one list of events. Each event gets its body's client_id
    /// copied onto it, so tests can check the id per event.
    /// </summary>
    private static List<JObject> Events(LoopbackServer collector) =>
        collector.Requests.Select(r => JObject.Parse(r.Body)).SelectMany(p => p["events"]!.Select(e =>
        {
            var ev = (JObject)e;
            ev["client_id"] = p["client_id"];
            return ev;
        })).ToList();

    [Fact]
    public void ConsoleStartSendsSessionStart()
    {
        using var collector = StartCollector();

        // the generated entry point waits for the async Main
        typeof(global::GAAnalytics.Services.AnalyticsService).Assembly.EntryPoint!.Invoke(null, null);

        // Starting the console app posts exactly one request, holding one session_start.
        var request = Assert.Single(collector.Requests);
        Assert.Equal("POST", request.Method);
        Assert.StartsWith("/mp/collect?measurement_id=YOUR_MEASUREMENT_ID&api_secret=", request.PathAndQuery);
        var ev = Assert.Single(Events(collector));
        Assert.Equal("session_start", (string)ev["name"]!);
        Assert.False(string.IsNullOrEmpty((string)ev["client_id"]!));
        Assert.False(string.IsNullOrEmpty((string)ev["params"]!["session_id"]!));
        Assert.Equal(1, (int)ev["params"]!["ga_session_number"]!);
    }

    [Fact]
    public async Task SessionEventsReachTheCollectorWithTheServiceIds()
    {
        using var collector = StartCollector();
        // The ids given to AnalyticsService go into every request's query, and the model's
        // ClientId onto every event.
        var session = new AnalyticsService("m-1", "s-1").CreateSession(new GoogleAnalitycsModel { ClientId = "client-1" });
        await session.StartSessionTrack();

        await session.EventController.OnPageViewEvent("Favorites");
        await session.EventController.OnShareEvent("copy", "video-9");
        // This one call posts two events, os_version and then app_version, as the expected order
        // below shows.
        await session.EventController.GetOSVersionEvent();

        var events = Events(collector);
        Assert.Equal(new[] { "session_start", "page_view", "share", "os_version", "app_version" }, events.Select(e => (string)e["name"]!));
        Assert.All(events, e => Assert.Equal("client-1", (string)e["client_id"]!));
        Assert.All(collector.Requests, r => Assert.StartsWith("/mp/collect?measurement_id=m-1&api_secret=s-1", r.PathAndQuery));
        Assert.Equal("Favorites", (string)events[1]["params"]!["page_title"]!);
        Assert.Equal("video-9", (string)events[2]["params"]!["content_id"]!);
        // The app version title ends with the session's platform name.
        Assert.EndsWith(session.Platform, (string)events[4]["params"]!["title_app_version"]!);
    }

    [Fact]
    public async Task AppStartsKeepTheClientId()
    {
        using var collector = StartCollector();
        // A fresh data folder, so the second start can only find the client id that
        // PersistAllAsync saved.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);

        await ApplicationService.StartAnalyticsAsync();
        await ApplicationService.PersistAllAsync();
        await ApplicationService.StartAnalyticsAsync();

        var events = Events(collector);
        // Two starts give two session_start events. The second reuses the client id persisted
        // between them.
        Assert.Equal(2, events.Count);
        Assert.Equal((string)events[0]["client_id"]!, (string)events[1]["client_id"]!);
    }

    [Fact]
    public async Task UserEventsNeedTheCookiesButTheSessionDoesNot()
    {
        using var collector = StartCollector();
        var model = new GoogleAnalitycsModel { ClientId = "client-2", SessionId = "session-2" };
        // The model has no cookie consent set. The page view and custom events are then dropped,
        // and only the session event is posted.
        var controller = new EventController(model, new Version(1, 0), "Windows");

        await controller.OnPageViewEvent("Home");
        await controller.OnCustomEvent("search", "Home");
        await controller.PostSessionEvent();

        var ev = Assert.Single(Events(collector));
        Assert.Equal("session_start", (string)ev["name"]!);
        Assert.Equal("session-2", (string)ev["params"]!["session_id"]!);
        Assert.Equal(1, (int)ev["params"]!["ga_session_number"]!);
    }
}
