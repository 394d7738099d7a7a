using System;

namespace rallaLio.Sources
{
    public static class Validations
    {
        /// <summary>
        /// Whether the text is a web address (http or https)
        /// </summary>
        public static bool IsValidUrl(string text)
            => Uri.TryCreate(text?.Trim(), UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }
}
