using Authenticate.Controllers;
using Authenticate.Enums;
using Authenticate.Models;
using Authenticate.Services;
using Microsoft.UI.Xaml;
using Newtonsoft.Json.Linq;
using Program.Tests.Obratro;
using Program.Tests.Support;
using rallaLio.Pages;
using rallaLio.Pages.Subscribe;
using rallaLio.Services;
using Xunit;

namespace Program.Tests.Pages;

// The subscription pages' and the comment page's jobs, through the code the pages run (SubscribePageHelper,
// CommentThread's list updates), against loopback services.
public class SubscribeTests
{
    /// <summary>
    /// Requests to an unlisted path get a 404 with an error body. The setting holds the server's
    /// address plus the given base path.
    /// </summary>
    private static LoopbackServer Start(string setting, string path, Func<ReceivedRequest, string?> reply)
    {
        var server = new LoopbackServer(r => reply(r) is string body ? (200, body) : (404, """{"error":{"code":404,"message":"not found"}}"""));
        Environment.SetEnvironmentVariable(setting, server.BaseUrl + path);
        return server;
    }

    /// <summary>
    /// Builds user records for the comma-separated ids asked for, so id "b1" comes back with login
    /// "loginb1".
    /// </summary>
    private static string TwitchUsers(string query) =>
        "{ \"data\": [" + string.Join(",", query.Split(',').Select(id => $$"""{ "id": "{{id}}", "login": "login{{id}}", "display_name": "Name {{id}}" }""")) + "] }";

    [Fact]
    public async Task SignedInServiceListsItsSubscriptionsPageByPage()
    {
        // The first page holds exactly 20 follows and the cursor "cur2". The second page holds one
        // follow and no cursor, which ends the list.
        string firstPage = string.Join(",", Enumerable.Range(1, 20).Select(i => $$"""{ "broadcaster_id": "b{{i}}" }"""));
        using var helix = Start("TWITCH_API_URL", "/helix/", r => r.PathAndQuery switch
        {
            "/helix/users" => TwitchUsers("me"),
            "/helix/channels/followed?user_id=me&first=20&after=" => $$"""{ "data": [ {{firstPage}} ], "pagination": { "cursor": "cur2" } }""",
            "/helix/channels/followed?user_id=me&first=20&after=cur2" => """{ "data": [ { "broadcaster_id": "b21" } ], "pagination": {} }""",
            var path when path.StartsWith("/helix/users?id=") => TwitchUsers(path["/helix/users?id=".Length..]),
            var path when path.StartsWith("/helix/streams") => """{ "data": [] }""",
            _ => null,
        });
        // Signed in to Twitch only, so YouTube must report signed out.
        ApplicationService.TokenService = await Accounts.SignedInAsync(DomainType.Twitch);
        var list = SubscribePageHelper.CreateList(DomainType.Twitch);

        Assert.False(SubscribePageHelper.SignedIn(DomainType.YouTube));
        Assert.True(SubscribePageHelper.SignedIn(DomainType.Twitch));
        Assert.Equal(20u, (await list.LoadNextPageAsync()).Count);
        Assert.True(list.HasMoreItems);
        Assert.Equal(1u, (await list.LoadNextPageAsync()).Count);
        Assert.False(list.HasMoreItems);
        // A load after the last page returns nothing and sends no request, which is why only two
        // "followed" requests are counted.
        Assert.Equal(0u, (await list.LoadNextPageAsync()).Count);
        // Logins come from the users lookup by broadcaster id, not from the follows reply.
        Assert.Equal(new[] { "loginb1", "loginb21" }, new[] { list[0].ChannelLogin, list[20].ChannelLogin });
        Assert.Equal(2, helix.Requests.Count(r => r.PathAndQuery.StartsWith("/helix/channels/followed")));
    }

    [Fact]
    public async Task NoFollowedChannelEndsTheListAndUnsubscribingRemovesTheChannel()
    {
        // "has_more": false ends the list after this first page.
        string following = """{ "page": 1, "limit": 20, "has_more": false, "list": [ { "id": "x1", "screenname": "One" }, { "id": "x2", "screenname": "Two" } ] }""";
        // Every other request, the DELETE included, answers "{}".
        using var dailymotion = Start("DAILYMOTION_API_URL", "/", r => r.PathAndQuery.StartsWith("/me/following") ? following : "{}");
        ApplicationService.TokenService = await Accounts.SignedInAsync(DomainType.Dailymotion);
        var list = SubscribePageHelper.CreateList(DomainType.Dailymotion);
        await list.LoadNextPageAsync();

        // Unsubscribing sends DELETE with owner=x1 and removes that channel from the list shown.
        bool removed = await SubscribePageHelper.UnsubscribeAsync(DomainType.Dailymotion, list, list[0]);

        Assert.False(list.HasMoreItems);
        Assert.True(removed);
        Assert.Equal("x2", Assert.Single(list).ChannelId);
        Assert.Contains(dailymotion.Requests, r => r.Method == "DELETE" && r.PathAndQuery.StartsWith("/user/me/subscription?owner=x1"));

        // signed out, the service is not asked and the channel stays
        ApplicationService.TokenService = await Accounts.SignedInAsync();
        Assert.False(await SubscribePageHelper.UnsubscribeAsync(DomainType.Dailymotion, list, list[0]));
        Assert.Single(list);
    }

    [Fact]
    public async Task SwitchingAServiceOffSignsItOut()
    {
        string folder = Accounts.UseFreshDataFolder();
        Directory.CreateDirectory(folder);
        // YouTube's refresh timer (a WinUI timer) cannot start off Windows; its token loads all the same
        File.WriteAllText(Path.Combine(folder, "tokens.json"), $$"""
            [
              { "DomainType": {{(int)DomainType.Twitch}}, "ExpiresIn": 60, "TokenDate": "{{DateTime.UtcNow:O}}", "UserID": "t" },
              { "DomainType": {{(int)DomainType.YouTube}}, "ExpiresIn": 60, "TokenDate": "{{DateTime.UtcNow:O}}", "UserID": "y" }
            ]
            """);
        // GetTokenAsync loads both tokens from tokens.json in the fresh data folder.
        ApplicationService.TokenService = new TokenService(null, ElementTheme.Default);
        await ApplicationService.TokenService.GetTokenAsync();

        // keepSession: true leaves YouTube signed in. keepSession: false drops only YouTube's
        // token from the file and keeps Twitch's.
        await SubscribePageHelper.ClearSessionAsync(DomainType.YouTube, keepSession: true);
        Assert.True(SubscribePageHelper.SignedIn(DomainType.YouTube));

        await SubscribePageHelper.ClearSessionAsync(DomainType.YouTube, keepSession: false);

        Assert.False(SubscribePageHelper.SignedIn(DomainType.YouTube));
        Assert.True(SubscribePageHelper.SignedIn(DomainType.Twitch));
        Assert.Equal(new[] { "t" }, JArray.Parse(File.ReadAllText(Path.Combine(folder, "tokens.json"))).Select(t => (string)t["UserID"]!));
    }

    /// <summary>
    /// One comment resource. A parent id adds "parentId", which marks it as a reply.
    /// </summary>
    private static string Comment(string id, string author, string text, string? parent = null) => $$"""
        { "id": "{{id}}", "snippet": { "textOriginal": "{{text}}", "authorDisplayName": "{{author}}", "authorChannelId": { "value": "{{author}}" },
          "likeCount": 1, "publishedAt": "2026-12-01T10:00:00Z"{{(parent is null ? "" : $", \"parentId\": \"{parent}\"")}} } }
        """;

    private static string Thread(string id, string author, string text, string replies = "") => $$"""
        { "id": "{{id}}", "snippet": { "videoId": "v1", "topLevelComment": {{Comment(id, author, text)}} }{{replies}} }
        """;

    [Fact]
    public async Task CommentsLoadPageByPageAndTheSentOnesJoinTheList()
    {
        bool failSend = false;
        // Routing is on the method and the path without its query. Creating a thread answers only
        // while failSend is false.
        using var youtube = Start("YOUTUBE_API_URL", "/", r => (r.Method, r.PathAndQuery.Split('?')[0]) switch
        {
            ("GET", "/youtube/v3/channels") => """{ "items": [ { "id": "me" } ] }""",
            ("GET", "/youtube/v3/commentThreads") => r.PathAndQuery.Contains("pageToken=p2")
                ? $$"""{ "pageInfo": { "resultsPerPage": 1 }, "items": [ {{Thread("t2", "other", "Second")}} ] }"""
                : $$"""{ "nextPageToken": "p2", "pageInfo": { "resultsPerPage": 1 }, "items": [ {{Thread("t1", "other", "First", $", \"replies\": {{ \"comments\": [ {Comment("r1", "me", "Mine", "t1")} ] }}")}} ] }""",
            ("POST", "/youtube/v3/commentThreads") when !failSend => Thread("t3", "me", "Hello"),
            ("POST", "/youtube/v3/comments") => Comment("r2", "me", "A reply", "t1"),
            ("PUT", "/youtube/v3/comments") => Comment("r1", "me", "Edited"),
            ("DELETE", "/youtube/v3/comments") => "",
            _ => null,
        });
        var controller = new YoutubeController(await Accounts.SignedInAsync(DomainType.YouTube));
        var comments = new YoutubeCommentModel { VideoId = "v1" };

        await controller.CommentByVideoId(comments);
        // The second load must send pageToken=p2 to get thread "t2".
        await controller.CommentByVideoId(comments);
        // Taken before the edits: the signed-in channel's own reply.
        var mine = comments.Items[0].ViewReplies[0];
        CommentThread.AddComment(comments, await controller.SendComment("v1", "Hello", SendType.None));
        CommentThread.AddReply(comments, await controller.SendComment("t1", "@other A reply", SendType.Reply, "@other "), comments.Items[0].Setting);
        // The edit replaces the text of reply r1 in place. The new reply stays after it: "Edited",
        // then "A reply".
        CommentThread.UpdateComment(comments, await controller.SendComment(mine.Setting.Id, "Edited", SendType.Edit), mine.Setting);
        bool deleted = await controller.DeleteComment(mine.Setting.Id);
        failSend = true;

        // IndexComment is each thread's position. The sent comment is appended at index 2.
        Assert.Equal(new[] { ("First", 0), ("Second", 1), ("Hello", 2) }, comments.Items.Select(c => (c.Text, c.Setting.IndexComment)));
        Assert.True(comments.Items.All(c => c.Setting.IsComment));
        Assert.True(comments.Items[2].IsMineComment);
        Assert.Equal(new[] { "Edited", "A reply" }, comments.Items[0].ViewReplies.Select(r => r.Text));
        // An added reply takes its thread's index 0 and reply index 1, and is not a top-level
        // comment.
        Assert.Equal((0, 1, false), (comments.Items[0].ViewReplies[1].Setting.IndexComment, comments.Items[0].ViewReplies[1].Setting.IndexReplie, comments.Items[0].ViewReplies[1].Setting.IsComment));
        Assert.True(comments.Items[0].Visible);
        Assert.True(deleted);
        Assert.Contains(youtube.Requests, r => r.Method == "DELETE" && r.PathAndQuery.Contains("id=r1"));
        // The edit's PUT body names the comment by its id, "r1".
        Assert.Equal("r1", (string)JObject.Parse(youtube.Requests.Single(r => r.Method == "PUT").Body)["id"]!);
        // With failSend set, the POST gets a 404 and SendComment gives null.
        Assert.Null(await controller.SendComment("v1", "Refused", SendType.None));
    }
}
