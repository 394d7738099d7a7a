namespace rallaLio.Utils
{
    /// <summary>
    /// The endpoints the utilities call
    /// </summary>
    public static class Utils
    {
        public const string IWARA_VIDEO_ENDPOINT_URL = "https://www.iwara.tv/oembed?url=";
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
