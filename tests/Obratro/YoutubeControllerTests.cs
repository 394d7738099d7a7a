using Authenticate.Controllers;
using Authenticate.Enums;
using Authenticate.Helpers;
using Authenticate.Models;
using Newtonsoft.Json.Linq;
using Program.Tests.Support;
using System.Text.RegularExpressions;
using Xunit;

namespace Program.Tests.Obratro;

public class YoutubeControllerTests
{
    // A loopback YouTube Data API: each path answers with what the test gives it. As the API does, it refuses a request
    // without `part` (all but the rating calls and the deletes), and a request for the user's own data without a token.
    private static LoopbackServer StartYouTube(Func<ReceivedRequest, string?> reply)
    {
        // The checks run in order, so a missing part gives 400 before the token is looked at. An
        // Authorization header no longer than "Bearer " counts as no token.
        var server = new LoopbackServer(r =>
            r.Method != "DELETE" && !Path(r).StartsWith("/youtube/v3/videos/") && !Regex.IsMatch(r.PathAndQuery, "[?&]part=[^&]") ? (400, """{"error":{"code":400,"message":"Required parameter: part"}}""")
            : (r.Method != "GET" || r.PathAndQuery.Contains("mine=true") || Path(r).EndsWith("getRating")) && (r.Headers["Authorization"]?.Length ?? 0) <= "Bearer ".Length ? (401, """{"error":{"code":401}}""")
            : reply(r) is string body ? (200, body) : (404, """{"error":{"code":404,"message":"not found"}}"""));
        // This variable is process-wide, so the server started last is the one every client in the
        // process reaches.
        Environment.SetEnvironmentVariable("YOUTUBE_API_URL", server.BaseUrl + "/");
        return server;
    }

    /// <summary>
    /// Drops the query so routes match on the path alone.
    /// </summary>
    private static string Path(ReceivedRequest r) => r.PathAndQuery.Split('?')[0];

    private static string Subscription(string id, string channel) => $$"""
        { "id": "{{id}}", "snippet": { "title": "Title {{channel}}", "resourceId": { "kind": "youtube#channel", "channelId": "{{channel}}" },
          "thumbnails": { "medium": { "url": "https://img/{{channel}}.jpg" } } }, "contentDetails": { "newItemCount": 2, "totalItemCount": 9 } }
        """;

    [Fact]
    public async Task SubscriptionsComePageByPage()
    {
        // Three results at two per page: page 1 gets c1 and c2 plus nextPageToken p2, and page 2
        // must ask with pageToken=p2 to get c3.
        using var youtube = StartYouTube(r => Path(r) != "/youtube/v3/subscriptions" ? null : r.PathAndQuery.Contains("pageToken=p2")
            ? $$"""{ "pageInfo": { "totalResults": 3, "resultsPerPage": 2 }, "items": [ {{Subscription("s3", "c3")}} ] }"""
            : $$"""{ "nextPageToken": "p2", "pageInfo": { "totalResults": 3, "resultsPerPage": 2 }, "items": [ {{Subscription("s1", "c1")}}, {{Subscription("s2", "c2")}} ] }""");
        var source = new SubscribeSourceHelper(DomainType.YouTube, await Accounts.SignedInAsync(DomainType.YouTube));

        var first = (await source.GetPagedItemsAsync(1, 2, DomainType.YouTube)).ToList();
        var second = (await source.GetPagedItemsAsync(2, 2, DomainType.YouTube)).ToList();
        // Page 3 would start at item 5 of 3, so it must come back empty without a request; the
        // count of two calls below checks that.
        var third = (await source.GetPagedItemsAsync(3, 2, DomainType.YouTube)).ToList();

        Assert.Equal(new[] { "c1", "c2" }, first.Select(s => s.ChannelId));
        Assert.Equal("s3", Assert.Single(second).SubscribeId);
        Assert.Equal("Title c3", second[0].Name);
        // The channel page address is built from the channel id.
        Assert.Equal("https://www.youtube.com/channel/c3", second[0].UrlChannelPage);
        Assert.Empty(third);
        var calls = youtube.Requests.Where(r => Path(r) == "/youtube/v3/subscriptions").ToList();
        Assert.Equal(2, calls.Count);
        // The first call must list the user's own subscriptions and send the account's token.
        Assert.Contains("mine=true", calls[0].PathAndQuery);
        Assert.Equal("Bearer token-YouTube", calls[0].Headers["Authorization"]);
    }

    [Fact]
    public async Task ChannelInfoSubscribeUnsubscribeAndRate()
    {
        using var youtube = StartYouTube(r => (r.Method, Path(r)) switch
        {
            ("GET", "/youtube/v3/videos") => """{ "items": [ { "id": "v1", "snippet": { "title": "A video", "channelId": "c1", "liveBroadcastContent": "none" }, "statistics": { "viewCount": "1234" } } ] }""",
            ("GET", "/youtube/v3/channels") => """{ "items": [ { "id": "c1", "snippet": { "title": "A channel", "customUrl": "@a", "thumbnails": { "default": { "url": "https://img/c1.jpg" } } }, "statistics": { "subscriberCount": "50", "videoCount": "7", "viewCount": "9000" } } ] }""",
            ("GET", "/youtube/v3/subscriptions") => """{ "items": [ { "id": "sub-1" } ] }""",
            ("GET", "/youtube/v3/videos/getRating") => """{ "items": [ { "videoId": "v1", "rating": "like" } ] }""",
            ("POST", "/youtube/v3/subscriptions") => """{ "id": "sub-2" }""",
            ("DELETE", "/youtube/v3/subscriptions") => "",
            ("POST", "/youtube/v3/videos/rate") => "",
            _ => null,
        });
        var controller = new YoutubeController(await Accounts.SignedInAsync(DomainType.YouTube));

        // Takes a video id. The title, channel id and view count come from /videos, and the
        // channel figures come from /channels.
        var info = await controller.GetChannelInfoAsync("v1");
        string subscription = await controller.FollowChannel("c2");
        bool unsubscribed = await controller.UnFollowChannel(subscription);
        // Uses '&', not '&&', so all three calls run even if one returns false. The rate requests
        // must carry like, dislike and none in that order.
        bool rated = await controller.PostRateVideo("v1", "Tag17450", true) & await controller.PostRateVideo("v1", "Tag17440", true) & await controller.PostRateVideo("v1", "Tag17440", false);

        // The API sends counts as JSON strings, so "1234" must parse to 1234UL.
        Assert.Equal(("A video", "A channel", "c1", 1234UL, 50UL, 7UL, 9000UL), (info.Title, info.Name, info.ChannelId, info.ViewsCount!.Value, info.FollowsCount!.Value, info.VideoCount, info.ChannelViewCount));
        Assert.True(info.TokenAvailable);
        // Subscribed because the subscriptions lookup returned an item, whose id becomes
        // SubscribedId.
        Assert.True(info.HasSubscribed);
        // Liked because getRating answered "like" for v1.
        Assert.True(info.IsLiked);
        Assert.False(info.IsLive);
        // The channel address is built from customUrl "@a".
        Assert.Equal("https://www.youtube.com/@a", info.ChannelUrl);
        Assert.Equal("sub-1", info.SubscribedId);
        Assert.Equal("sub-2", subscription);
        Assert.True(unsubscribed);
        Assert.True(rated);
        Assert.Contains(youtube.Requests, r => r.Method == "DELETE" && r.PathAndQuery.Contains("id=sub-2"));
        Assert.Equal(new[] { "like", "dislike", "none" }, youtube.Requests.Where(r => Path(r) == "/youtube/v3/videos/rate").Select(r => Regex.Match(r.PathAndQuery, "rating=(\\w+)").Groups[1].Value));
        // The subscribe body must name the channel through snippet.resourceId with kind
        // youtube#channel.
        var resource = JObject.Parse(youtube.Requests.Single(r => r.Method == "POST" && Path(r) == "/youtube/v3/subscriptions").Body)["snippet"]!["resourceId"]!;
        Assert.Equal(("c2", "youtube#channel"), ((string)resource["channelId"]!, (string)resource["kind"]!));
    }

    [Fact]
    public async Task SignedOutUserCannotSubscribeButSeesTheChannel()
    {
        // No subscriptions route is given, and without a token the server would answer such a
        // request with 401 anyway.
        using var youtube = StartYouTube(r => Path(r) == "/youtube/v3/videos"
            ? """{ "items": [ { "id": "v1", "snippet": { "title": "A video", "channelId": "c1" }, "statistics": {} } ] }"""
            : Path(r) == "/youtube/v3/channels" ? """{ "items": [ { "id": "c1", "snippet": { "title": "A channel" }, "statistics": {} } ] }""" : null);
        // Signed in to no domain, so the controller holds no YouTube token.
        var controller = new YoutubeController(await Accounts.SignedInAsync());

        var info = await controller.GetChannelInfoAsync("v1");

        Assert.Equal("A channel", info.Name);
        Assert.False(info.TokenAvailable);
        Assert.False(controller.UserAuthenticated());
        // Without a token, following returns null and deleting returns false.
        Assert.Null(await controller.FollowChannel("c1"));
        Assert.False(await controller.DeleteComment("x"));
        // Neither call may reach the subscriptions endpoint.
        Assert.DoesNotContain(youtube.Requests, r => Path(r) == "/youtube/v3/subscriptions");
    }

    /// <summary>
    /// Only a reply carries parentId; a top-level comment leaves it out.
    /// </summary>
    private static string Comment(string id, string author, string text, string? parent = null) => $$"""
        { "id": "{{id}}", "snippet": { "textOriginal": "{{text}}", "authorDisplayName": "{{author}}", "authorProfileImageUrl": "https://img/{{author}}",
          "authorChannelId": { "value": "{{author}}" }, "likeCount": 3, "publishedAt": "2026-12-01T10:00:00Z"{{(parent is null ? "" : $", \"parentId\": \"{parent}\"")}} } }
        """;

    [Fact]
    public async Task CommentsByRelevanceOrTimeWithRepliesAndTheirActions()
    {
        using var youtube = StartYouTube(r => (r.Method, Path(r)) switch
        {
            ("GET", "/youtube/v3/channels") => """{ "items": [ { "id": "me" } ] }""",
            ("GET", "/youtube/v3/commentThreads") => $$"""
                { "nextPageToken": "next", "pageInfo": { "totalResults": 1, "resultsPerPage": 1 }, "items": [
                  { "id": "t1", "snippet": { "videoId": "v1", "topLevelComment": {{Comment("t1", "me", "First")}} },
                    "replies": { "comments": [ {{Comment("r1", "other", "Older reply", "t1")}}, {{Comment("r2", "me", "Newer reply", "t1")}} ] } } ] }
                """,
            ("POST", "/youtube/v3/commentThreads") => $$"""{ "id": "t2", "snippet": { "videoId": "v1", "topLevelComment": {{Comment("t2", "me", "Hello")}} } }""",
            ("POST", "/youtube/v3/comments") => Comment("r3", "me", "A reply", "t1"),
            ("PUT", "/youtube/v3/comments") => Comment("t1", "me", "Edited"),
            ("DELETE", "/youtube/v3/comments") => "",
            _ => null,
        });
        var controller = new YoutubeController(await Accounts.SignedInAsync(DomainType.YouTube));
        var comments = new YoutubeCommentModel { VideoId = "v1" };

        comments = await controller.CommentByVideoId(comments);
        var thread = Assert.Single(comments.Items);
        Assert.Equal(("First", "me", true), (thread.Text, thread.Name, thread.IsMineComment));
        // The view lists the replies in reverse of the order the API gave them.
        Assert.Equal(new[] { "Newer reply", "Older reply" }, thread.ViewReplies.Select(r => r.Text));
        Assert.Equal(new[] { true, false }, thread.ViewReplies.Select(r => r.IsMineComment));
        Assert.Equal("next", comments.PageToken);

        // Switching to time order must start from the first page, so the token from the first
        // listing is not sent.
        await controller.CommentByVideoId(comments, orderByTime: true);
        var listed = youtube.Requests.Where(r => Path(r) == "/youtube/v3/commentThreads" && r.Method == "GET").Select(r => r.PathAndQuery).ToList();
        Assert.Contains("order=relevance", listed[0]);
        Assert.Contains("order=time", listed[1]);
        Assert.DoesNotContain("pageToken=next", listed[1]);
        // The token goes to commentThreads as the access_token query parameter.
        Assert.Contains("access_token=token-YouTube", listed[0]);

        var added = await controller.SendComment("v1", "Hello", SendType.None);
        // The prefix is passed separately; the body checked below must carry only "A reply" as
        // textOriginal.
        var reply = await controller.SendComment("t1", "A reply", SendType.Reply, "@me ");
        var edited = await controller.SendComment("t1", "Edited", SendType.Edit);
        bool deleted = await controller.DeleteComment("t1");

        Assert.Equal("t2", added.Id);
        Assert.Equal("t1", reply.Snippet.TopLevelComment.Snippet.ParentId);
        Assert.Equal("Edited", edited.Snippet.TopLevelComment.Snippet.TextOriginal);
        Assert.True(deleted);
        // The POST and PUT bodies are read in the order they were sent: new thread, reply, edit.
        var bodies = youtube.Requests.Where(r => r.Method is "POST" or "PUT").Select(r => JObject.Parse(r.Body)).ToList();
        Assert.Equal("v1", (string)bodies[0]["snippet"]!["videoId"]!);
        Assert.Equal(("t1", "A reply"), ((string)bodies[1]["snippet"]!["parentId"]!, (string)bodies[1]["snippet"]!["textOriginal"]!));
        // An edit names the comment by id at the top level of the body.
        Assert.Equal(("t1", "Edited"), ((string)bodies[2]["id"]!, (string)bodies[2]["snippet"]!["textOriginal"]!));
    }
}
