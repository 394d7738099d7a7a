/*
 * Fetches content from HTTP endpoints in three ways: deserializing a JSON response into a
 * caller-chosen type, returning raw response text with manual gzip decoding, and returning page
 * text with automatic gzip decompression. GetUrlFromWebPageContents builds on GetWebPageContents
 * and searches the returned text with regular expressions. Each method creates and disposes its
 * own HttpClient, so calls share no state and need no particular order. The JSON method reports
 * failures by throwing Exception, while the others return null for failed requests.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using rallaLio.Services;

namespace rallaLio.Controllers
{
    /// <summary>
    /// Handles the retrieval of json resulting from an endpoint's response.
    /// </summary>
    public class WebRequestController
    {
        /// <summary>
        /// Gets the json from an endpoint's response if available.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="endpoint"></param>
        /// <returns></returns>
        public async Task<T> GetJsonFromEndpoint<T>(string endpoint)
        {
            try
            {
                var uri = new Uri(endpoint); using var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.UserAgent.TryParseAdd("Mozilla/5.0");
                var httpResponse = await httpClient.GetAsync(uri);
                // A non-2xx status throws HttpRequestException here, which the catch below rewraps
                // with the endpoint in the message.
                httpResponse.EnsureSuccessStatusCode();
                var responseAsString = await httpResponse.Content.ReadAsStringAsync();
                // An empty body yields default(T), which is null for reference types and zero for
                // int, before the content-type check, so an empty reply of any type never throws.
                if (string.IsNullOrEmpty(responseAsString))
                    return default;
                // Only the media type is compared, case-insensitively, so "application/json;
                // charset=utf-8" passes but "text/plain" or a missing Content-Type throws; this
                // plain Exception is not caught by the handlers below.
                if (!string.Equals(httpResponse.Content.Headers.ContentType?.MediaType, "application/json", StringComparison.OrdinalIgnoreCase))
                    throw new Exception($"Bad json response from the endpoint: '{endpoint}'");
                return JsonConvert.DeserializeObject<T>(responseAsString);
            }
            catch (HttpRequestException ex)
            {
                throw new Exception($"There was an error trying to connect to the endpoint: '{endpoint}'. {ex.Message}");
            }
            catch (JsonException ex)
            {
                throw new Exception($"There was an error trying to retrieve json from the endpoint: '{endpoint}'. {ex.Message}");
            }
        }

        /// <summary>
        /// Gets the response content for the requested endpoint.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <returns></returns>
        public async Task<string> GetWebResponseAsync(string endpoint)
        {
            try
            {
                using var httpClient = new HttpClient();

                // Unlike GetJsonFromEndpoint, a non-success status is logged and turned into null
                // instead of an exception.
                var result = await httpClient.GetAsync(endpoint);
                if (!result.IsSuccessStatusCode)
                {
                    Console.WriteLine($"There was an error trying to get WebResponse: {result.StatusCode}");
                    return null;
                }

                var jsonString = await result.Content.ReadAsStringAsync();
                // ToString joins all Content-Encoding values, and the check below needs an exact
                // "gzip", so a list such as "gzip, br" is returned undecoded.
                var contentEncoding = result.Content.Headers.ContentEncoding.ToString();
                if (contentEncoding == null)
                    return null;

                Console.WriteLine($"Content encoding: {contentEncoding}");
                if (contentEncoding == "gzip")
                {
                    // The body is read again as bytes and decompressed, replacing the string read
                    // above.
                    var compressedBytes = await result.Content.ReadAsByteArrayAsync();
                    var bytes = decompressByteArray(compressedBytes);
                    jsonString = System.Text.Encoding.UTF8.GetString(bytes);
                }

                return jsonString;
            }
            catch (HttpRequestException ex)
            {
                Console.WriteLine($"There was an error trying to get WebResponse: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Gets the WebPage contents from the endpoint.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <returns></returns>
        public async Task<string> GetWebPageContents(string endpoint)
        {
            string response;
            var uri = new Uri(endpoint);

            // The handler decompresses gzip bodies itself, so ReadAsStringAsync already returns
            // plain text.
            var handler = new HttpClientHandler
            {
                AutomaticDecompression = System.Net.DecompressionMethods.GZip,
            };
            using var httpClient = new HttpClient(handler);
            // If the user-agent value cannot be parsed, null is returned without sending any
            // request.
            if (!httpClient.DefaultRequestHeaders.UserAgent.TryParseAdd(ApplicationService.UserAgentFireFox))
                return null;

            try
            {
                var httpResponse = await httpClient.GetAsync(uri);
                httpResponse.EnsureSuccessStatusCode();

                response = await httpResponse.Content.ReadAsStringAsync();
            }
            catch
            {
                return null;
            }

            return response;
        }

        /// <summary>
        /// Gets the first match of the pattern in the WebPage contents of the default url.
        /// </summary>
        /// <param name="defaultUrl"></param>
        /// <param name="matchPattern"></param>
        /// <returns></returns>
        public async Task<string> GetUrlFromWebPageContents(string defaultUrl, string matchPattern)
        {
            var response = await GetWebPageContents(defaultUrl);
            if (response == null)
                return null;

            // matchPattern is treated as a regular expression, and only its first match is used.
            var matchResults = new System.Text.RegularExpressions.Regex(matchPattern).Matches(response);
            // If neither pattern matches, the whole page text is returned rather than null.
            var url = response;
            if (matchResults.Count != 0)
            {
                url = matchResults[0].ToString();
                return url;
            }

            matchResults = new System.Text.RegularExpressions.Regex(@"https?://[^\s""'<>]+").Matches(response);
            if (matchResults.Count != 0)
            {
                url = matchResults[0].ToString();
            }

            return url;
        }

        /// <summary>
        /// Reads the input stream to its end and returns everything that was read as one array.
        /// </summary>
        private byte[] streamToByteArray(System.IO.Stream input)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Invalid gzip data throws from the stream read, and GetWebResponseAsync does not catch
        /// that exception.
        /// </summary>
        private byte[] decompressByteArray(byte[] input)
        {
            using (var compressedStream = new System.IO.MemoryStream(input))
            using (var gzipStream = new System.IO.Compression.GZipStream(compressedStream, System.IO.Compression.CompressionMode.Decompress))
            {
                return streamToByteArray(gzipStream);
            }
        }
    }
}
