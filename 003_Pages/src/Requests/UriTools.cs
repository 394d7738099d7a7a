#nullable disable

using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace rallaLio.Requests
{
    /// <summary>
    /// The address helpers of the requests
    /// </summary>
    public static class UriTools
    {
        /// <summary>
        /// Whether the address answers
        /// </summary>
        public static async Task<bool> ExistsAsync(string uri)
        {
            // Any failure (an unparsable address, a network error or a timeout) reads as false
            // instead of throwing.
            try
            {
                using HttpClient client = new();
                using HttpRequestMessage request = new(HttpMethod.Head, uri);
                using HttpResponseMessage response = await client.SendAsync(request);

                // The HEAD request fetches no body, and only a 2xx status counts as answering.
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The page's text with its HTML entities decoded
        /// </summary>
        public static string Decode(string page)
        {
            return WebUtility.HtmlDecode(page);
        }

        public static string Unescape(string value)
        {
            // Decodes percent-escapes once, so "%2520" becomes "%20" and not a space.
            return Uri.UnescapeDataString(value);
        }

        /// <summary>
        /// The address in its canonical form, when it is one
        /// </summary>
        public static string Canonicalize(string uri)
        {
            // A relative or unparsable address is returned unchanged.
            return Uri.TryCreate(uri, UriKind.Absolute, out Uri parsed) ? parsed.AbsoluteUri : uri;
        }
    }
}
