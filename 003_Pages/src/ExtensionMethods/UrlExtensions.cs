using System;
using System.Web;
using rallaLio.Enums;
using rallaLio.Utils;

namespace rallaLio.ExtensionMethods
{
    public static class UrlExtensions
    {
        public static bool IsOpenloadUrl(this string url)
            => Uri.TryCreate(url?.Trim(), UriKind.Absolute, out Uri uri) && uri.Host.Contains("openload", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The id of the playlist or video in a URL: its list or v parameter, else its last path segment
        /// </summary>
        public static string GetPlaylistIdFromFullUrl(this string url)
        {
            if (!Uri.TryCreate(url?.Trim(), UriKind.Absolute, out Uri uri))
                return url ?? string.Empty;

            var query = HttpUtility.ParseQueryString(uri.Query);
            return query["list"] ?? query["v"] ?? uri.AbsolutePath.TrimEnd('/').Split('/')[^1];
        }

        public static ServicesEnum GetService(this string url) => IdentifyUtil.CheckServiceType(url);
    }
}
