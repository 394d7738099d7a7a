using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace rallaLio.Helpers
{
    /// <summary>
    /// The program's base of the services that read a JSON reply: GET baseUrl + path, parsed into T (default when the server refuses)
    /// </summary>
    internal abstract class HttpJsonRequest
    {
        /// <summary>
        /// One client shared by every service built on this class.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// baseUrl and path are joined as plain text, so baseUrl must end with "/". Network errors
        /// and malformed JSON throw.
        /// </summary>
        protected static async Task<T> GetAsync<T>(string baseUrl, string path)
        {
            using HttpResponseMessage response = await Client.GetAsync(baseUrl + path);
            if (!response.IsSuccessStatusCode)
                return default;

            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }
    }
}
