#nullable disable

using System;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Utils;

namespace rallaLio.Requests
{
    /// <summary>
    /// Reads an address as it is typed: its plain form, and what the address alone tells of the media it points to
    /// </summary>
    public class UrlNormalizer
    {
        public string Normalize(string uri)
        {
            uri = uri.Trim();

            return uri.StartsWith("//") ? "https:" + uri : uri;
        }

        /// <summary>
        /// The address tells no thumbnail: the default one
        /// </summary>
        public string GetThumbnail(string uri)
        {
            return ApplicationService.DefaultThumbnail;
        }

        /// <summary>
        /// The title in the address: its last path segment
        /// </summary>
        public string GetTitle(string uri)
        {
            return TitleParseUtil.ParseCocotUrl(uri);
        }

        /// <summary>
        /// The address the item is played from, when it is a web address
        /// </summary>
        public string GetPlaybackUri(string uri)
        {
            // Null for anything that is not an absolute http or https address.
            return GetScheme(uri) == SchemeEnum.None ? null : uri;
        }

        /// <summary>
        /// The site the item comes from
        /// </summary>
        public string GetAuthor(string uri)
        {
            return Uri.TryCreate(uri, UriKind.Absolute, out Uri parsed) && !parsed.IsFile ? parsed.Host : null;
        }

        /// <summary>
        /// The extension that handles the address: none is installed
        /// </summary>
        public ExtensionModel FindExtension(string uri)
        {
            return null;
        }

        /// <summary>
        /// The address without its fragment
        /// </summary>
        public string Clean(string uri)
        {
            // Cuts at the first '#', so "a#b#c" gives "a". An address with no '#' is returned as
            // is.
            int fragment = uri.IndexOf('#');

            return fragment < 0 ? uri : uri.Substring(0, fragment);
        }

        /// <summary>
        /// Other schemes such as ftp, and addresses that do not parse, both give None.
        /// </summary>
        public SchemeEnum GetScheme(string uri)
        {
            if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri parsed))
            {
                return SchemeEnum.None;
            }

            return parsed.Scheme == Uri.UriSchemeHttps ? SchemeEnum.Https : parsed.Scheme == Uri.UriSchemeHttp ? SchemeEnum.Http : SchemeEnum.None;
        }
    }
}
