using Program.Tests.Support;
using rallaLio.Controllers;
using rallaLio.Utils.RequestHandlers;
using Xunit;

namespace Program.Tests.Pages;

public class WebRequestControllerTests
{
    [Fact]
    public async Task JsonComesFromPlainRepliesAndPagesFromGzipReplies()
    {
        using var plain = new LoopbackServer(_ => (200, "{\"title\":\"clip\"}"));
        // This server compresses its replies. GetWebResponseAsync must return the decompressed
        // text.
        using var packed = new LoopbackServer(_ => (200, "{\"title\":\"packed\"}"), gzip: true);
        var controller = new WebRequestController();

        Assert.Equal("clip", (await controller.GetJsonFromEndpoint<Dictionary<string, string>>(plain.BaseUrl + "/oembed"))["title"]);
        Assert.Equal("{\"title\":\"packed\"}", await controller.GetWebResponseAsync(packed.BaseUrl + "/catalog"));
        Assert.Equal("{\"title\":\"clip\"}", await controller.GetWebResponseAsync(plain.BaseUrl + "/catalog"));
    }

    [Fact]
    public async Task HttpErrorsAndBadJsonFail()
    {
        using var failing = new LoopbackServer(_ => (500, "down"));
        using var broken = new LoopbackServer(_ => (200, "{not json"));
        var controller = new WebRequestController();

        // An HTTP error and unreadable JSON both throw exactly Exception, the type ThrowsAsync
        // requires.
        await Assert.ThrowsAsync<Exception>(() => controller.GetJsonFromEndpoint<Dictionary<string, string>>(failing.BaseUrl + "/oembed"));
        await Assert.ThrowsAsync<Exception>(() => controller.GetJsonFromEndpoint<Dictionary<string, string>>(broken.BaseUrl + "/oembed"));
        // GetWebResponseAsync gives null on an HTTP error instead of throwing.
        Assert.Null(await controller.GetWebResponseAsync(failing.BaseUrl + "/catalog"));
    }

    /// <summary>
    /// Exposes the protected request methods of HttpClientProxy to the test.
    /// </summary>
    private class Proxy : HttpClientProxy
    {
        public Task<T> Get<T>(string endpoint, string handler) => ExecuteGetResponseHandle<T>(endpoint, handler);

        public Task Post(string endpoint, string handler) => ModificationPost(endpoint, handler, new StringContent("{}"));
    }

    [Fact]
    public async Task ProxyRequestsFailWhereTheCallerSeesIt()
    {
        using var missing = new LoopbackServer(_ => (404, "not found"));

        // A GET that gets a 404 yields null. A POST that fails lets HttpRequestException reach the
        // caller.
        Assert.Null(await new Proxy().Get<Dictionary<string, string>>(missing.BaseUrl, "/item"));
        await Assert.ThrowsAsync<HttpRequestException>(() => new Proxy().Post("http://127.0.0.1:9/", "/item"));
    }
}
