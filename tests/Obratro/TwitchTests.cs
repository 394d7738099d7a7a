using Authenticate.Controllers;
using Authenticate.Enums;
using Authenticate.Helpers;
using Program.Tests.Support;
using Xunit;

namespace Program.Tests.Obratro;

public class TwitchTests
{
    private static LoopbackServer StartHelix(Func<string, string?> reply)
    {
        // Unknown paths get 404, so an unexpected request fails instead of being answered.
        var server = new LoopbackServer(r => reply(r.PathAndQuery) is string body ? (200, body) : (404, """{"status":404}"""));
        Environment.SetEnvironmentVariable("TWITCH_API_URL", server.BaseUrl + "/helix/");
        return server;
    }

    /// <summary>
    /// Each id gets login "login" + id and name "Name " + id. For example, Users("b3") gives
    /// loginb3.
    /// </summary>
    private static string Users(params string[] ids) =>
        "{ \"data\": [" + string.Join(",", ids.Select(id => $$"""{ "id": "{{id}}", "login": "login{{id}}", "display_name": "Name {{id}}", "profile_image_url": "https://img/{{id}}", "description": "about {{id}}" }""")) + "] }";

    [Fact]
    public async Task FollowedChannelsComePageByPage()
    {
        // Follows are paged by cursor. Page 1 sends an empty after, and page 2 sends cur2 from the
        // first reply. Users and streams are then fetched for the whole page in one request each.
        using var helix = StartHelix(path => path switch
        {
            "/helix/users" => Users("me"),
            "/helix/channels/followed?user_id=me&first=2&after=" => """{ "total": 3, "data": [ { "broadcaster_id": "b1" }, { "broadcaster_id": "b2" } ], "pagination": { "cursor": "cur2" } }""",
            "/helix/channels/followed?user_id=me&first=2&after=cur2" => """{ "total": 3, "data": [ { "broadcaster_id": "b3" } ], "pagination": {} }""",
            "/helix/users?id=b1,b2" => Users("b1", "b2"),
            "/helix/users?id=b3" => Users("b3"),
            "/helix/streams?user_id=b1,b2" => """{ "data": [ { "user_id": "b2", "type": "live", "title": "Live now", "game_id": "33" } ] }""",
            "/helix/streams?user_id=b3" => null, // the stream info request fails: the channel still comes, not live
            _ => null,
        });
        var source = new SubscribeSourceHelper(DomainType.Twitch, await Accounts.SignedInAsync(DomainType.Twitch));

        var first = (await source.GetPagedItemsAsync(1, 2, DomainType.Twitch)).ToList();
        var second = (await source.GetPagedItemsAsync(2, 2, DomainType.Twitch)).ToList();
        // The second reply has no cursor. Page 3 comes back empty without a third followed
        // request, as the count of two below shows.
        var third = (await source.GetPagedItemsAsync(3, 2, DomainType.Twitch)).ToList();

        Assert.Equal(new[] { "loginb1", "loginb2" }, first.Select(c => c.ChannelLogin));
        // Only b2 appears in the streams reply, so only b2 is live.
        Assert.Equal(new[] { false, true }, first.Select(c => c.IsStreamLive));
        Assert.Equal(("https://www.twitch.tv/loginb3", false), (Assert.Single(second).UrlChannelPage, second[0].IsStreamLive));
        Assert.Empty(third);
        Assert.Equal(2, helix.Requests.Count(r => r.PathAndQuery.StartsWith("/helix/channels/followed")));
        Assert.All(helix.Requests, r => Assert.Equal("Bearer token-Twitch", r.Headers["Authorization"]));
        // Every Helix request also carries a Client-ID header.
        Assert.All(helix.Requests, r => Assert.NotNull(r.Headers["Client-ID"]));
    }

    [Fact]
    public async Task NoFollowsGiveAnEmptyList()
    {
        using var helix = StartHelix(path => path == "/helix/users" ? Users("me")
            : path.StartsWith("/helix/channels/followed") ? """{ "total": 0, "data": [], "pagination": {} }""" : null);
        var source = new SubscribeSourceHelper(DomainType.Twitch, await Accounts.SignedInAsync(DomainType.Twitch));

        Assert.Empty(await source.GetPagedItemsAsync(1, 20, DomainType.Twitch));
        // With no follows, no stream lookup is made.
        Assert.DoesNotContain(helix.Requests, r => r.PathAndQuery.StartsWith("/helix/streams"));
    }

    [Fact]
    public async Task ChannelInfoByLoginOrUrl()
    {
        // A full channel URL and a bare login both end as the same login in the query.
        using var helix = StartHelix(path => path switch
        {
            "/helix/users?login=somebody" => Users("42"),
            "/helix/streams?user_login=somebody" => """{ "data": [ { "user_id": "42", "type": "live", "title": "Speedrun", "game_id": "509658", "started_at": "2026-12-10T08:00:00Z" } ] }""",
            "/helix/channels/followers?broadcaster_id=42" => """{ "total": 1500, "data": [] }""",
            "/helix/users?login=quiet" => Users("7"),
            "/helix/streams?user_login=quiet" => """{ "data": [] }""",
            _ => null,
        });
        var controller = new TwitchController(await Accounts.SignedInAsync(DomainType.Twitch));

        var info = await controller.GetChannelInfoAsync("https://www.twitch.tv/somebody");

        // The game_id string "509658" becomes a number. FollowsCount is the followers total.
        Assert.Equal(("somebody", "42", "Name 42", "Speedrun", 509658UL, 1500UL), (info.UserLogin, info.ChannelId, info.Name, info.Title, info.GameId, info.FollowsCount!.Value));
        Assert.True(info.IsLive);
        Assert.Equal("https://www.twitch.tv/somebody", info.ChannelUrl);

        var offline = await controller.GetChannelInfoAsync("quiet");
        Assert.False(offline.IsLive);
        Assert.False(offline.HasSubscribed);
    }

    [Fact]
    public async Task SignedOutUserGetsNoChannelInfo()
    {
        using var helix = StartHelix(_ => null);
        // No domain is signed in. GetChannelInfoAsync gives null without calling Helix.
        var controller = new TwitchController(await Accounts.SignedInAsync());

        Assert.Null(await controller.GetChannelInfoAsync("somebody"));
        Assert.False(controller.UserAuthenticated());
        Assert.Empty(helix.Requests);
    }
}
