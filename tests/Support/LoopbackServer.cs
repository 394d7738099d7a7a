// Test helper: an HTTP server on 127.0.0.1 that answers each request through the test's handler
// and keeps every request it received; its replies can be gzip-compressed.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;

namespace Program.Tests.Support;

public record ReceivedRequest(string Method, string PathAndQuery, string Body, WebHeaderCollection Headers);

public sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly Func<ReceivedRequest, (int Status, string Body)> _handler;
    private readonly bool _gzip;

    public ConcurrentQueue<ReceivedRequest> Requests { get; } = new();

    public string BaseUrl { get; }

    public LoopbackServer(Func<ReceivedRequest, (int Status, string Body)> handler, bool gzip = false)
    {
        _handler = handler;
        _gzip = gzip;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        // Port 0 lets the OS pick a free port. The probe is stopped so HttpListener can bind that
        // port, though another process could take it in between.
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = $"http://127.0.0.1:{port}";
        _listener.Prefixes.Add(BaseUrl + "/");
        _listener.Start();
        // A single loop serves requests one at a time, in arrival order.
        _ = Task.Run(ServeAsync);
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            Stream input = context.Request.InputStream;
            if (context.Request.Headers["Content-Encoding"] == "gzip") input = new System.IO.Compression.GZipStream(input, System.IO.Compression.CompressionMode.Decompress);
            string body = await new StreamReader(input).ReadToEndAsync();
            var request = new ReceivedRequest(context.Request.HttpMethod, context.Request.Url!.PathAndQuery, body, (WebHeaderCollection)context.Request.Headers);
            // Recorded before the handler runs, so a request is kept even if the handler throws,
            // which ends the loop.
            Requests.Enqueue(request);
            var (status, reply) = _handler(request);
            context.Response.StatusCode = status;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reply ?? "");
            context.Response.ContentType = "application/json";
            if (_gzip)
            {
                using var packed = new MemoryStream();
                // The inner using disposes the GZipStream before ToArray, so the gzip trailer is
                // written out first.
                using (var zip = new System.IO.Compression.GZipStream(packed, System.IO.Compression.CompressionLevel.Optimal)) zip.Write(bytes);
                bytes = packed.ToArray();
                context.Response.AddHeader("Content-Encoding", "gzip");
            }
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
