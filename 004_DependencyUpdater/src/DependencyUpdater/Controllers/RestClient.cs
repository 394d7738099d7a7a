/*
 * Fetches a URL with a token-authorized HTTP client and parses the JSON reply into a requested
 * type. GetAsync downloads the reply, ReadBody keeps its text only for 200 or 404, and Deserialize
 * parses that text.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DependencyUpdater.Controllers;

class RestClient : HttpClient
{
    public RestClient(String token)
    {
        // Every request from this client sends the header value "token " followed by the given
        // token.
        DefaultRequestHeaders.Add("Authorization", "token " + token);
    }
}

partial class RestService
{
    public async Task<T> GetAsync<T>(String token, String url)
    {
        HttpResponseMessage response = await this.Download(token, url);
        return await this.Deserialize<T>(response);
    }

    private RestClient CreateClient(String token) => new RestClient(token);

    private async Task<HttpResponseMessage> Download(String token, String url)
    {
        // If the request throws, a null response comes back instead.
        try
        {
            using RestClient client = this.CreateClient(token);
            return await client.GetAsync(url);
        }
        catch
        {
            return null;
        }
    }

    private async Task<string> ReadBody(HttpResponseMessage message)
    {
        if (message?.StatusCode == System.Net.HttpStatusCode.OK)
        {
            return await message.Content.ReadAsStringAsync();
        }
        if (message?.StatusCode == System.Net.HttpStatusCode.NotFound)
        {
            return await message.Content.ReadAsStringAsync();
        }
        // A null response or any other status gives the parser an empty body.
        return "";
    }

    private async Task<T> Deserialize<T>(HttpResponseMessage message)
    {
        String body = await this.ReadBody(message);
        return JsonConvert.DeserializeObject<T>(body);
    }
}
