/*
 * Sends HTTP requests by verb, each through its own client from CreateHttp that is disposed once
 * the awaited call returns. Results come back as a bool, the raw response, or JSON deserialized
 * into T. Each typed overload first calls its untyped twin, then passes the response to
 * GetExecuteWrapper. That wrapper reads the body only for 200 or 201 and gives empty text
 * otherwise. Only the untyped GET catches exceptions, turning them into a null response; the other
 * verbs let them propagate.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using rallaLio.RequestHandlers;

namespace rallaLio.Utils.RequestHandlers
{
    internal partial class HttpClientProxy
    {
        /// <summary>
        /// A null response or any status other than 200 OK or 201 Created yields an empty string,
        /// so callers cannot tell a failed request from an empty body.
        /// </summary>
        private static async Task<string> GetExecuteWrapper(HttpResponseMessage response)
        {
            if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return await response.Content.ReadAsStringAsync();
            }
            if (response != null && response.StatusCode == System.Net.HttpStatusCode.Created)
            {
                return await response.Content.ReadAsStringAsync();
            }
            return string.Empty;
        }
        /// <summary>
        /// The JSON step gets the empty string whenever the status was not 200 or 201, or the GET
        /// failed and left a null response.
        /// </summary>
        private static async Task<T> GetExecuteWrapper<T>(HttpResponseMessage response)
        {
            return JsonConvert.DeserializeObject<T>(await GetExecuteWrapper(response));
        }
        protected async Task<bool> ExecuteDeleteResponseHandle(string endpointUrl, string handlerName)
        {
            using HttpClientWrapper httpClient = CreateHttp(endpointUrl);
            Task<HttpResponseMessage> responseBuffer = httpClient.DeleteAsync(handlerName);

            HttpResponseMessage response = await responseBuffer;
            // Only 200 counts as success, so a delete answered with 204 No Content returns false.
            return response.StatusCode == System.Net.HttpStatusCode.OK;
        }
        protected static async Task<HttpResponseMessage> ExecuteGetResponseHandle(string endpointUrl, string handlerName)
        {
            // Any exception from building the client or sending the request becomes a null result
            // instead of propagating.
            try
            {
                using HttpClientWrapper httpClient = CreateHttp(endpointUrl);
                return await httpClient.GetAsync(handlerName);
            }
            catch
            {
                return null;
            }
        }
        protected static async Task<T> ExecuteGetResponseHandle<T>(string endpointUrl, string handlerName)
        {
            // A null response from a failed GET flows into the wrapper, which maps it to empty
            // text before deserializing.
            HttpResponseMessage response = await ExecuteGetResponseHandle(endpointUrl, handlerName);
            return await GetExecuteWrapper<T>(response);
        }
        protected async Task<bool> ExecutePostResponseHandle(string endpointUrl, string handlerName)
        {
            using HttpClientWrapper httpClient = CreateHttp(endpointUrl);
            // Posts with no body, and only a 200 status returns true, so 201 Created gives false.
            var response = await httpClient.PostAsync(handlerName, null);
            return response.StatusCode == System.Net.HttpStatusCode.OK;
        }
        protected static async Task<HttpResponseMessage> ExecutePostResponseHandle(string endpointUrl, string handlerName, HttpContent content)
        {
            using HttpClientWrapper httpClient = CreateHttp(endpointUrl);
            await content.ReadAsStringAsync();
            return await httpClient.PostAsync(handlerName, content);
        }
        protected static async Task<T> ExecutePostResponseHandle<T>(string endpointUrl, string handlerName, HttpContent content)
        {
            HttpResponseMessage response = await ExecutePostResponseHandle(endpointUrl, handlerName, content);
            return await GetExecuteWrapper<T>(response);
        }
        protected async Task<HttpResponseMessage> ExecutePutResponseHandle(string endpointUrl, string handlerName, HttpContent content)
        {
            using HttpClientWrapper httpClient = CreateHttp(endpointUrl);
            var responseBuffer = httpClient.PutAsync(handlerName, content);
#pragma warning disable s4487
            HttpResponseMessage response = await responseBuffer;
#pragma warning restore
            // Returned whatever its status; a non-success status is not turned into an exception
            // here.
            return response;
        }
        protected async Task<T> ExecutePutResponseHandle<T>(string endpointUrl, string handlerName, HttpContent content)
        {
            HttpResponseMessage response = await ExecutePutResponseHandle(endpointUrl, handlerName, content);
            return await GetExecuteWrapper<T>(response);
        }

        protected async Task ModificationPost(string endpointUrl, string handlerName, HttpContent content)
        {
            using HttpClientWrapper httpClient = CreateHttp(endpointUrl);
            var handlerMessage = new HttpRequestMessage(HttpMethod.Post, handlerName)
            {
                Content = content
            };
            // The response is discarded, so a non-success status goes unnoticed, though a failed
            // send still throws.
            await httpClient.SendAsync(handlerMessage);
        }
    }
}
