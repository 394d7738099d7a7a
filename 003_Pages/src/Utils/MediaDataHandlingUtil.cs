/*
 * Resolves a display title for a media link by building a service-specific oEmbed request URL,
 * fetching it as JSON through WebRequestController and reading its Title. Services with no oEmbed
 * route skip the network and return the caller's fallback or the link itself. Any exception ends
 * in the same fallback, so callers get a string instead of an error. The endpoint prefixes are
 * static strings, and an instance holds no other state.
 */
using System;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Models;

namespace rallaLio.Utils;

sealed class MediaDataHandlingUtil
{
    /// <summary>
    /// Each prefix ends in a url= parameter, so the escaped media link is appended directly after
    /// it.
    /// </summary>
    private static string YOUTUBE_OEMBED_ENDPOINT = "https://www.youtube.com/oembed?url=";

    private static string NICONICO_OEMBED_ENDPOINT = "https://embed.nicovideo.jp/oembed?url=";

    private static string SOUNDCLOUD_OEMBED_ENDPOINT = "https://soundcloud.com/oembed?url=";

    private static string VIMEO_OEMBED_ENDPOINT = "https://vimeo.com/api/oembed.json?url=";

    private static string TWITCH_CLIP_OEMBED_ENDPOINT = "https://api.twitch.tv/oembed.json?url=";

    private static string TED_OEMBED_ENDPOINT = "https://www.ted.com/services/v1/oembed.json?url=";

    /// <summary>
    /// Read from Utils instead of a literal, but used the same way as the oEmbed prefixes.
    /// </summary>
    private static string IWARA_ENDPOINT = Utils.IWARA_VIDEO_ENDPOINT_URL;

    public async Task<string> GetTitleAsync(ServicesEnum service, string url, string fallbackTitle)
    {
        try
        {
            string oembedUrl = null;
            switch (service)
            {
                case ServicesEnum.YOUTUBE:
                    // Shorts links are rewritten to the watch form before lookup. For a path
                    // ending in /shorts/abc123?si=x, idStart points just past the last slash and
                    // queryStart at '?', so videoId is abc123. Without a query, everything after
                    // the last slash is taken.
                    if (url.Contains("youtube.com/shorts"))
                    {
                        string videoId = "";
                        int idStart = url.LastIndexOf('/') + 1;
                        int queryStart = url.IndexOf('?');
                        if (idStart >= 0 && queryStart >= 0)
                        {
                            videoId = url.Substring(idStart, queryStart - idStart);
                        }
                        else
                        {
                            videoId = url.Substring(idStart);
                        }

                        url = "https://www.youtube.com/watch?v=" + videoId;
                    }

                    oembedUrl = YOUTUBE_OEMBED_ENDPOINT + Uri.EscapeDataString(url);
                    break;
                case ServicesEnum.NICONICO:
                    oembedUrl = NICONICO_OEMBED_ENDPOINT + Uri.EscapeDataString(url);
                    break;
                case ServicesEnum.VIMEO:
                    oembedUrl = VIMEO_OEMBED_ENDPOINT + Uri.EscapeDataString(url);
                    break;
                case ServicesEnum.TWITCH_CLIP:
                    oembedUrl = TWITCH_CLIP_OEMBED_ENDPOINT + Uri.EscapeDataString(url);
                    break;
                case ServicesEnum.TED:
                    // The link is rewritten by token replacement before escaping. Because url
                    // itself is reassigned, the catch-block fallback also returns the rewritten
                    // form.
                    url = url.Replace("{TED_SOURCE}", "{TED_TARGET}");
                    url = url.Replace("{TED_SUFFIX}", "");
                    oembedUrl = TED_OEMBED_ENDPOINT + Uri.EscapeDataString(url);
                    break;
                case ServicesEnum.SOUNDCLOUD:
                    oembedUrl = SOUNDCLOUD_OEMBED_ENDPOINT + Uri.EscapeDataString(url);
                    break;
                case ServicesEnum.IWARA:
                    oembedUrl = IWARA_ENDPOINT + Uri.EscapeDataString(url);
                    break;
                // These services get no network call. They return the caller's fallback title, or
                // the raw URL when the fallback is null.
                case ServicesEnum.URL:
                case ServicesEnum.TWITTER:
                case ServicesEnum.TWITTER_SPACE:
                case ServicesEnum.DAILYMOTION:
                case ServicesEnum.METACAFE:
                case ServicesEnum.FACEBOOK:
                case ServicesEnum.PEERTUBE:
                case ServicesEnum.NICONICO_LIVE:
                case ServicesEnum.YOUTUBE_LIVE:
                case ServicesEnum.TWITCH:
                case ServicesEnum.RADIME_FM:
                    return fallbackTitle ?? url;
                case ServicesEnum.COCOT:
                    // A title parsed from the link itself comes first, then the fallback, then the
                    // URL.
                    return TitleParseUtil.ParseCocotUrl(url) ?? fallbackTitle ?? url;
                default:
                    break;
            }

            // Reached for enum values without a case, which leave oembedUrl null. Here
            // fallbackTitle is returned as is, even when null, with no URL fallback.
            if (string.IsNullOrEmpty(oembedUrl))
            {
                return fallbackTitle;
            }

            oEmbedModel oEmbedInfo = await new rallaLio.Controllers.WebRequestController().GetJsonFromEndpoint<oEmbedModel>(oembedUrl);
            // A null result from the controller is treated as an unusable response.
            if (oEmbedInfo == null)
            {
                return fallbackTitle ?? url;
            }

            // A response without a title yields fallbackTitle, not the URL.
            return oEmbedInfo.Title ?? fallbackTitle;
        }
        catch (Exception)
        {
            // Exceptions from parsing, escaping or the request all end here, including a null url
            // failing at Contains.
            return fallbackTitle ?? url;
        }
    }
}
