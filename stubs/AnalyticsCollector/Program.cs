// Stand-in for the analytics collector (GA4 Measurement Protocol, POST /mp/collect):
// listens on loopback and prints each event it receives, one line an event.
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;

string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"collector listening on {prefix}");

while (true)
{
    HttpListenerContext context = listener.GetContext();
    var request = context.Request;
    if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/mp/collect")
    {
        string body = new StreamReader(request.InputStream).ReadToEnd();
        JObject payload;
        try { payload = JObject.Parse(body); }
        catch (Newtonsoft.Json.JsonException) { context.Response.StatusCode = 400; context.Response.Close(); continue; }
        foreach (var ev in payload["events"] ?? new JArray())
        {
            Console.WriteLine($"event {ev["name"]} client_id={payload["client_id"]} measurement_id={request.QueryString["measurement_id"]} params={ev["params"]?.ToString(Newtonsoft.Json.Formatting.None)}");
        }
        context.Response.StatusCode = 204;
    }
    else
    {
        context.Response.StatusCode = 404;
    }
    context.Response.Close();
}
