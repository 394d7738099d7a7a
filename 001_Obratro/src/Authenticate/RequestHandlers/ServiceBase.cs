/*
 * Base class whose helpers let derived request handlers send JSON over HTTP. Each call builds its
 * own HttpClientWrapper for the given domain, adds an access token when one is supplied, and
 * disposes the wrapper once the request finishes. The typed variants call the matching variants
 * that return the raw response, then deserialize the body with Newtonsoft.Json. The DELETE helpers
 * and the body-less POST helper reduce the response to its success flag.
 */
using Authenticate.Enums;
using Authenticate.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Numerics;
using System.Text;
using System.Threading.Tasks;

namespace Authenticate.RequestHandlers
{
    public class ServiceBase
    {
        /// <summary>
        /// Serializes the object with default Json.NET settings and wraps it as UTF-8 content with
        /// the application/json media type.
        /// </summary>
        protected HttpContent CreateContentFromObject(object obj)
        {
            var str = JsonConvert.SerializeObject(obj);

             return new StringContent(str, Encoding.UTF8, "application/json");
        }

        protected HttpContent CreateContentFromString(string str) => new StringContent(str, Encoding.UTF8, "application/json");

        protected async Task<T> PutAsync<T>(string requestUri, HttpContent content, DomainType domainType, TokenModel token = null)
        {
            var httpResult = await PutAsync(requestUri, content, domainType, token);
            
            // This variant has no try/catch, so an exception from sending reaches the caller.
            return await DeserializeContent<T>(httpResult);
        }

        protected async Task<HttpResponseMessage> PutAsync(string requestUri, HttpContent content, DomainType domainType, TokenModel? token = null)
        {
            using var http = CreateHttp(domainType, token);
            return await http.PutAsync(requestUri, content);
        }

        protected async Task<bool> DeleteAsync(string requestUri, DomainType domainType, TokenModel? token = null)
        {
            using var http = CreateHttp(domainType, token);
            var res = await http.DeleteAsync(requestUri);

            return res.IsSuccessStatusCode;
        }

        protected async Task<bool> DeleteAsyncWithContent(string requestUri, HttpContent content, DomainType domainType, TokenModel? token = null)
        {
            using var http = CreateHttp(domainType, token);

            // The content goes on a DELETE request that is built by hand and sent with SendAsync.
            var massege = new HttpRequestMessage(HttpMethod.Delete, requestUri);
            massege.Content = content;

            return (await http.SendAsync(massege)).IsSuccessStatusCode;
        }

        protected async Task<T> GetAsync<T>(string requestUri, DomainType domainType, TokenModel? token = null)
        {
            var httpResult = await GetAsync(requestUri, domainType, token);

            // A null response means the request threw, so default(T) is returned and nothing is
            // deserialized.
            return httpResult is null ? default : await DeserializeContent<T>(httpResult);
        }

        protected async Task<HttpResponseMessage> GetAsync(string requestUri, DomainType domainType, TokenModel token = null)
        {
            // Any exception, including one from building the wrapper, is swallowed and the caller
            // gets null.
            try
            {
                using var http = CreateHttp(domainType, token);
                return await http.GetAsync(requestUri);
            }
            catch
            {
                return null;
            }
        }


        protected async Task<bool> NormalPostAsync(string requestUri, DomainType domainType, TokenModel? token = null)
        {
            using var http = CreateHttp(domainType, token);
            var httpResult = await http.PostAsync(requestUri, null);

            return httpResult.IsSuccessStatusCode;
        }

        protected async Task<T> PostAsync<T>(string requestUri, HttpContent content, DomainType domainType, TokenModel token = null)
        {
            var httpResult = await PostAsync(requestUri, content, domainType, token);

            return await DeserializeContent<T>(httpResult);
        }

        protected async Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content, DomainType domainType, TokenModel? token = null)
        {
            using var http = CreateHttp(domainType, token);
            await content.ReadAsStringAsync();
            return await http.PostAsync(requestUri, content);
        }

        private async Task<T> DeserializeContent<T>(HttpResponseMessage httpResult)
        {
            var content = await ReadContent(httpResult);

            return JsonConvert.DeserializeObject<T>(content);
        }

        private async Task<string> ReadContent(HttpResponseMessage httpResult)
        {
            // Only status 200 or 201 lets the body be read. A null response gives a null status,
            // so neither check matches.
            if ((int?)httpResult?.StatusCode == 200)
                return await httpResult.Content.ReadAsStringAsync();

            if ((int?)httpResult?.StatusCode == 201)
                return await httpResult.Content.ReadAsStringAsync();

            // Any other status is replaced by a small JSON object that Json.NET accepts despite
            // the single quotes. For example, a 404 gives {'Status': 404} and a null response
            // gives {'Status': 0}, so only a T with a Status member keeps the code.
            return "{" + $"'Status': {(int?)httpResult?.StatusCode ?? 0}" + "}";
        }

        /// <summary>
        /// The token constructor is used only when both the token and its AccessToken are non-null;
        /// otherwise the client is built for the domain alone.
        /// </summary>
        private HttpClientWrapper CreateHttp(DomainType domainType, TokenModel? token = null) => token?.AccessToken is null ? new HttpClientWrapper(domainType) : new HttpClientWrapper(token.AccessToken, domainType);

    }
}
