/*
 * Sends POST requests, each through a new client from CreateHttpClient that is disposed when the
 * call ends, and reports the outcome as a 200 check, the raw response, or a body deserialized from
 * JSON.
 */
using Newtonsoft.Json;
using System.Net;

namespace GAAnalytics.Services;

public partial class ServiceBase
{
    protected async Task<bool> NormalPostAsync(string requestUri) 
    {
        using (var httpClient = CreateHttpClient())
        {
            var response = await httpClient.PostAsync(requestUri, null);
            // Only 200 counts as success, so 201 or 204 return false.
            return response.StatusCode == HttpStatusCode.OK;
        }
    }

    protected async Task<T> PostAsync<T>(string requestUri, HttpContent content)
    {
        var result = await PostAsync(requestUri, content);
        return await ParseResponse<T>(result);
    }

    protected async Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content)
    {
        using (var httpClient = CreateHttpClient())
        {
            await content.ReadAsStringAsync();
            // PostAsync buffers the response body by default, so it can still be read after the
            // client is disposed.
            return await httpClient.PostAsync(requestUri, content);
        }
    }

    private async Task<T> ParseResponse<T>(HttpResponseMessage httpResponse)
    {
        return JsonConvert.DeserializeObject<T>(await GetResponseBody(httpResponse));
    }

    private async Task<string> GetResponseBody(HttpResponseMessage httpResponse)
    {
        if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.OK)
        {
            return await httpResponse.Content.ReadAsStringAsync();
        }

        if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.Created)
        {
            return await httpResponse.Content.ReadAsStringAsync();
        }

        // Throws for non-success codes; other success codes such as 204, or a null response, yield
        // an empty body.
        httpResponse?.EnsureSuccessStatusCode();
        return string.Empty;
    }
}
