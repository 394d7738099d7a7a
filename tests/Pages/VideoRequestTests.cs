using Program.Tests.Support;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Requests;
using rallaLio.Services;
using Xunit;

namespace Program.Tests.Pages;

public class VideoRequestTests
{
    /// <summary>
    /// Requests to an unlisted path get a 404 with "not found".
    /// </summary>
    private static LoopbackServer Site(Func<string, string?> reply)
        => new(r => reply(r.PathAndQuery) is string body ? (200, body) : (404, "not found"));

    [Fact]
    public async Task DirectMediaFilePlaysFromItsAddress()
    {
        using var site = Site(_ => null);
        string clip = site.BaseUrl + "/media/clip.mp4";

        // The "#start" fragment is dropped from the resource address, and App is the file name. No
        // request reaches the site.
        var metadata = await new VideoRequest(clip + "#start").Request();

        Assert.Equal(new[] { clip }, metadata.VideoResourceUri);
        Assert.Equal((ServicesEnum.DIRECT, StatusEnum.Ready, "clip.mp4"), (metadata.VideoItemChannel.Service, metadata.Status, metadata.App));
        Assert.Equal(clip, await new VideoRequest(clip).GetPlayableUri(clip, ServicesEnum.DIRECT));
        Assert.Empty(site.Requests);
    }

    [Fact]
    public async Task WebPagePlaysTheLinkOfItsEmbeddedPlayer()
    {
        string player = "http://127.0.0.1:9/embed/live.m3u8";
        // The player address is only read out of the iframe and never requested: the page is the
        // single request seen below.
        using var page = Site(path => path == "/watch/page" ? $"<html><body><iframe src=\"{player}\"></iframe></body></html>" : null);

        var metadata = await new VideoRequest(page.BaseUrl + "/watch/page").Request();

        Assert.Equal(new[] { player }, metadata.VideoResourceUri);
        Assert.Equal(ServicesEnum.WEBPAGE, metadata.VideoItemChannel.Service);
        // The page is fetched with a User-Agent naming Firefox.
        Assert.Contains("Firefox", Assert.Single(page.Requests).Headers["User-Agent"]);
    }

    [Fact]
    public async Task FailedPageOrUnknownAddressResolvesToNothing()
    {
        using var site = Site(_ => null);

        Assert.Null(await new VideoRequest(site.BaseUrl + "/missing").Request());
        Assert.Null(await new VideoRequest("not a web address").GetPlayableUri("not a web address", ServicesEnum.None));
        var pathless = new VideoMetadataModel { App = "clip", VideoItemChannel = new ServiceDatumModel(ServicesEnum.YOUTUBE, FileEnum.EMBED, null!, "https://www.youtube.com/watch?v=x", null!) };
        Assert.Null(await new VideoRequest("https://www.youtube.com/watch?v=x").Request(pathless));
    }

    [Fact]
    public async Task RequestFromUriReadsStreamsByTheKindOfAddress()
    {
        using var blogger = Site(path => path.StartsWith("/video.g") ? """{"streams":[{"play_url":"rtmp://127.0.0.1/live/720","format_id":"22"},{"play_url":"rtmp://127.0.0.1/live/360","format_id":"18"}]}""" : null);
        var request = new VideoRequest("http://127.0.0.1/any");

        // A .mp4 address is taken as is, with one empty audio entry.
        var direct = await request.RequestFromUri("http://127.0.0.1/<s146>/clip.mp4", new VideoMetadataModel());
        var streams = await request.RequestFromUri(blogger.BaseUrl + "/video.g?<s162>", new VideoMetadataModel());
        var kept = await request.RequestFromUri("http://127.0.0.1/other", new VideoMetadataModel { VideoResourceUri = new[] { "a" }, Thumbnail = "t" });
        var missing = await request.RequestFromUri(blogger.BaseUrl + "/missing?<s162>", new VideoMetadataModel { Thumbnail = "t" });

        Assert.Equal(new[] { "http://127.0.0.1/<s146>/clip.mp4" }, direct.VideoResourceUri);
        Assert.Equal(new[] { "" }, direct.AudioResourceUri);
        // The streams keep the order of the reply. A model with no thumbnail gets the default one.
        Assert.Equal(new[] { "rtmp://127.0.0.1/live/720", "rtmp://127.0.0.1/live/360" }, streams.VideoResourceUri);
        Assert.Equal(ApplicationService.DefaultThumbnail, streams.Thumbnail);
        // An address of no known kind leaves the model as it was, and a failed stream fetch keeps
        // the thumbnail.
        Assert.Equal(new[] { "a" }, kept.VideoResourceUri);
        Assert.Equal("t", kept.Thumbnail);
        Assert.Equal("t", missing.Thumbnail);
    }
}
