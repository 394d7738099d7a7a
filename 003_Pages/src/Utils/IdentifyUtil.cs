/*
 * Names the video or streaming service behind a URL by matching its host against an ordered table
 * of host suffixes and taking the first hit. YouTube addresses whose path starts with /live become
 * YOUTUBE_LIVE, other http or https addresses become URL, and anything else becomes None.
 */
using System;
using rallaLio.Enums;

namespace rallaLio.Utils
{
    public static class IdentifyUtil
    {
        // host (or host suffix) → service, the more specific first
        private static readonly (string Host, ServicesEnum Service)[] Hosts =
        {
            ("clips.twitch.tv", ServicesEnum.TWITCH_CLIP),
            ("twitch.tv", ServicesEnum.TWITCH),
            ("live.nicovideo.jp", ServicesEnum.NICONICO_LIVE),
            ("nicovideo.jp", ServicesEnum.NICONICO),
            ("youtube.com", ServicesEnum.YOUTUBE),
            ("youtu.be", ServicesEnum.YOUTUBE),
            ("vimeo.com", ServicesEnum.VIMEO),
            ("dailymotion.com", ServicesEnum.DAILYMOTION),
            ("dai.ly", ServicesEnum.DAILYMOTION),
            ("facebook.com", ServicesEnum.FACEBOOK),
            ("twitter.com", ServicesEnum.TWITTER),
            ("x.com", ServicesEnum.X),
            ("soundcloud.com", ServicesEnum.SOUNDCLOUD),
            ("ted.com", ServicesEnum.TED),
            ("metacafe.com", ServicesEnum.METACAFE),
            ("iwara.tv", ServicesEnum.IWARA),
        };

        /// <summary>
        /// The service of a URL, from its host: URL for any other web address, None for what is not one
        /// </summary>
        public static ServicesEnum CheckServiceType(string input)
        {
            // Input is trimmed first; null, relative text such as "example.com", and schemes such
            // as ftp all give None.
            if (!Uri.TryCreate(input?.Trim(), UriKind.Absolute, out Uri uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return ServicesEnum.None;

            string host = uri.Host.ToLowerInvariant();
            foreach (var (suffix, service) in Hosts)
            {
                if (host == suffix || host.EndsWith("." + suffix))
                    return service == ServicesEnum.YOUTUBE && uri.AbsolutePath.StartsWith("/live") ? ServicesEnum.YOUTUBE_LIVE : service;
            }

            // Reached by any http or https address whose host matches no entry.
            return ServicesEnum.URL;
        }
    }
}
