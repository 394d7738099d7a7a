using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace rallaLio.Utils
{
    /// <summary>
    /// Shared web helpers: the endpoints the utilities call, and reading JSON from them
    /// </summary>
    public sealed class Utils
    {
        public const string IWARA_VIDEO_ENDPOINT_URL = "https://www.iwara.tv/oembed?url=";

        private static readonly Utils Instance = new Utils();
        private readonly HttpClient _client = new HttpClient();

        public static Utils GetCurrentInstance() => Instance;

        /// <summary>
        /// The JSON reply of an endpoint, or default when it fails
        /// </summary>
        public async Task<T> GetJsonFromEndpoint<T>(string url)
        {
            using HttpResponseMessage response = await _client.GetAsync(url);
            if (!response.IsSuccessStatusCode)
                return default;

            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }
    }

    public static class TitleParseUtil
    {
        /// <summary>
        /// The title in a cocot video URL: its last path segment, words split by '-' or '_'
        /// </summary>
        public static string ParseCocotUrl(string url)
        {
            if (!System.Uri.TryCreate(url, System.UriKind.Absolute, out System.Uri uri))
                return null;

            string segment = System.Uri.UnescapeDataString(uri.AbsolutePath.TrimEnd('/').Split('/')[^1]);
            return string.IsNullOrWhiteSpace(segment) ? null : segment.Replace('-', ' ').Replace('_', ' ');
        }
    }
}
