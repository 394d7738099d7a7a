using Authenticate.Controllers;
using Authenticate.Enums;
using Authenticate.Helpers;
using Newtonsoft.Json.Linq;
using Program.Tests.Support;
using System.Web;
using Xunit;

namespace Program.Tests.Obratro;

public class DailymotionTests
{
    private static LoopbackServer StartDailymotion(Func<ReceivedRequest, string?> reply)
    {
        // As the API does, a change made without the user's token is refused.
        var server = new LoopbackServer(r => r.Method != "GET" && r.Headers["Authorization"] is null ? (401, """{"error":"invalid_token"}""")
            : reply(r) is string body ? (200, body) : (404, """{"error":"not found"}"""));
        Environment.SetEnvironmentVariable("DAILYMOTION_API_URL", server.BaseUrl + "/");
        return server;
    }

    /// <summary>
    /// One page of followings. A full page of two ids sets has_more true, and fewer ids set it
    /// false. For example, Following(2, "x3") gives has_more false.
    /// </summary>
    private static string Following(int page, params string[] ids) =>
        $$"""{ "page": {{page}}, "limit": 2, "has_more": {{(ids.Length == 2 ? "true" : "false")}}, "list": [""" +
        string.Join(",", ids.Select(id => $$"""{ "id": "{{id}}", "screenname": "Screen {{id}}", "username": "user{{id}}", "avatar_80_url": "https://img/{{id}}" }""")) + "] }";

    [Fact]
    public async Task FollowingListComesPageByPage()
    {
        // Pages are told apart by "&page=N&", so page must sit between other query parameters.
        using var dailymotion = StartDailymotion(r => r.PathAndQuery.Split('?')[0] != "/me/following" ? null
            : r.PathAndQuery.Contains("&page=1&") ? Following(1, "x1", "x2")
            : r.PathAndQuery.Contains("&page=2&") ? Following(2, "x3") : Following(3));
        var source = new SubscribeSourceHelper(DomainType.Dailymotion, await Accounts.SignedInAsync(DomainType.Dailymotion));

        var first = (await source.GetPagedItemsAsync(1, 2, DomainType.Dailymotion)).ToList();
        var second = (await source.GetPagedItemsAsync(2, 2, DomainType.Dailymotion)).ToList();

        Assert.Equal(new[] { "x1", "x2" }, first.Select(c => c.ChannelId));
        // The channel page URL is built from the screen name, with its space kept as it is.
        Assert.Equal(("Screen x3", "https://img/x3", "https://www.dailymotion.com/Screen x3"), (second.Single().Name, second[0].ImageUrl, second[0].UrlChannelPage));
        Assert.Contains("limit=2", dailymotion.Requests.First().PathAndQuery);
        // Every request, GETs included, carries the signed-in token.
        Assert.All(dailymotion.Requests, r => Assert.Equal("Bearer token-Dailymotion", r.Headers["Authorization"]));
    }

    // As the API does, a user request answers only the fields it asks for.
    private static string UserFields(string query, JObject user) =>
        new JObject(HttpUtility.ParseQueryString(query)["fields"]!.Split(',').Where(f => user[f] is not null).Select(f => new JProperty(f, user[f]))).ToString();

    [Fact]
    public async Task ChannelInfoWithFollowAndRating()
    {
        var owner = JObject.Parse("""{ "id": "owner1", "avatar_480_url": "https://img/big", "username": "owner1", "screenname": "Owner One", "status": "verified", "description": "Films", "followers_total": 77, "views_total": 9000 }""");
        bool liked = false;
        // Matches on path and query split at '?'. The following check must send exactly this
        // query. A POST to subscriptions sets liked for later reads.
        using var dailymotion = StartDailymotion(r => r.PathAndQuery.Split('?') switch
        {
            ["/user/owner1", var query] => UserFields(query, owner),
            ["/user/me", _] => """{ "id": "me1", "username": "me" }""",
            ["/user/me1/subscription/following", "owner=owner1&fields=owner"] => """{ "list": [ { "id": "owner1", "owner": "owner1" } ] }""",
            ["/user/owner1/subscriptions", _] => (liked |= r.Method == "POST") ? """{ "list": [ { "id": "video1" } ] }""" : """{ "list": [] }""",
            _ => null,
        });
        var controller = new DailymotionController(await Accounts.SignedInAsync(DomainType.Dailymotion));

        var info = await controller.GetChannelInfoAsync("owner1");

        // Name is the username and ScreenName the screenname. The thumbnail comes from
        // avatar_480_url.
        Assert.Equal(("owner1", "Owner One", "https://img/big", "Films", 77UL, 9000UL), (info.Name, info.ScreenName, info.Thumbnail, info.Description, info.FollowsCount!.Value, info.ChannelViewCount));
        Assert.True(info.IsVerified);
        Assert.True(info.TokenAvailable);
        // HasSubscribed comes from me1's following list naming owner1.
        Assert.True(info.HasSubscribed);
        Assert.False(info.IsLiked);
        Assert.True(controller.UserAuthenticated());

        // the window's like button acts on the video it was given, and the channel reads as liked after it
        Assert.True(await controller.PostRateVideo(info.VideoId, "Tag17450", true));
        Assert.True((await controller.GetChannelInfoAsync("owner1")).IsLiked);
    }

    [Fact]
    public async Task FollowUnfollowAndRateNeedASignedInUser()
    {
        // Every answer is "{}". The server itself still refuses changes made without a token.
        using var dailymotion = StartDailymotion(r => "{}");
        var controller = new DailymotionController(await Accounts.SignedInAsync(DomainType.Dailymotion));

        Assert.Equal("Subscribed", await controller.FollowChannel("owner1"));
        Assert.True(await controller.UnFollowChannel("owner1"));
        Assert.True(await controller.PostRateVideo("video1", "Tag17450", true));
        Assert.True(await controller.PostRateVideo("video1", "Tag17450", false));
        // Only the path and the first query parameter are compared. The rate calls start with a
        // fields parameter, which is dropped here.
        Assert.Equal(new[] { "POST /user/me/subscription?owner=owner1", "DELETE /user/me/subscription?owner=owner1", "POST /user/video1/subscriptions", "DELETE /user/video1/subscriptions" },
            dailymotion.Requests.Select(r => r.Method + " " + r.PathAndQuery.Split('&')[0].Replace("?fields=username%2Cavatar_80_url", "")));

        // No domain is signed in. Each call fails before any request is made, so the count stays
        // at the four above.
        var signedOut = new DailymotionController(await Accounts.SignedInAsync());
        Assert.Null(await signedOut.FollowChannel("owner1"));
        Assert.False(await signedOut.UnFollowChannel("owner1"));
        Assert.False(await signedOut.PostRateVideo("video1", "Tag17450", true));
        Assert.False(signedOut.UserAuthenticated());
        Assert.Equal(4, dailymotion.Requests.Count);
    }

    [Fact]
    public async Task RefusedOrUnreachableServerIsAFailure()
    {
        // Every path gets 404 here. The server is disposed after the using block below.
        var refusing = StartDailymotion(r => null);
        var controller = new DailymotionController(await Accounts.SignedInAsync(DomainType.Dailymotion));
        using (refusing)
        {
            // A refused follow gives null, and a refused unfollow gives false.
            Assert.Null(await controller.FollowChannel("owner1"));
            Assert.False(await controller.UnFollowChannel("owner1"));
        }

        // the server is gone: the channel keeps the owner it was asked for
        var info = await controller.GetChannelInfoAsync("owner1");
        Assert.Equal("owner1", info.Name);
    }
}
