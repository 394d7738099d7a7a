using GAAnalytics.Controllers;
using GAAnalytics.Models;
using Newtonsoft.Json.Linq;
using Program.Tests.Support;
using Xunit;

namespace Program.Tests.GAAnalytics;

public class EventControllerTests
{
    private static LoopbackServer StartCollector()
    {
        var collector = new LoopbackServer(_ => (204, ""));
        Environment.SetEnvironmentVariable("GAANALYTICS_COLLECTOR", collector.BaseUrl);
        return collector;
    }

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
    public async Task AppEventsReachTheCollector()
    {
        using var collector = StartCollector();
        var model = new GoogleAnalitycsModel { ClientId = "client-1", GACookies = "cookie", User = "user-1" };
        var controller = new EventController(model, new Version(1, 2, 3), "Windows");

        await controller.OnPageViewEvent("Favorites");
        await controller.OnShareEvent("copy", "video-9");
        await controller.GetOSVersionEvent();

        var events = Events(collector);
        Assert.Equal(new[] { "page_view", "share", "os_version", "app_version" }, events.Select(e => (string)e["name"]!));
        Assert.All(events, e => Assert.Equal("client-1", (string)e["client_id"]!));
        Assert.Equal("Favorites", (string)events[0]["params"]!["page_title"]!);
        Assert.Equal("user-1", (string)events[0]["params"]!["user_id"]!);
        Assert.Equal("video-9", (string)events[1]["params"]!["content_id"]!);
        Assert.Equal("1.2.3 Windows", (string)events[3]["params"]!["title_app_version"]!);
    }

    [Fact]
    public async Task UserEventsNeedTheCookiesButTheSessionDoesNot()
    {
        using var collector = StartCollector();
        var controller = new EventController(new global::GAAnalytics.Events.SessionEvents("client-2", "session-2", 3), new Version(1, 0), "Windows");

        await controller.OnPageViewEvent("Home");
        await controller.OnCustomEvent("search", "Home");
        await controller.PostSessionEvent();

        var ev = Assert.Single(Events(collector));
        Assert.Equal("session_start", (string)ev["name"]!);
        Assert.Equal("session-2", (string)ev["params"]!["session_id"]!);
        Assert.Equal(3, (int)ev["params"]!["ga_session_number"]!);
    }
}
