using System;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Models;

namespace rallaLio.Utils;

sealed class MediaDataHandlingUtil
{
    private static string YOUTUBE_OEMBED_ENDPOINT = "https://www.youtube.com/oembed?url=";

    private static string NICONICO_OEMBED_ENDPOINT = "https://embed.nicovideo.jp/oembed?url=";

    private static string SOUNDCLOUD_OEMBED_ENDPOINT = "https://soundcloud.com/oembed?url=";

    private static string VIMEO_OEMBED_ENDPOINT = "https://vimeo.com/api/oembed.json?url=";

    private static string TWITCH_CLIP_OEMBED_ENDPOINT = "https://api.twitch.tv/oembed.json?url=";

    private static string TED_OEMBED_ENDPOINT = "https://www.ted.com/services/v1/oembed.json?url=";

    private static string IWARA_ENDPOINT = Utils.IWARA_VIDEO_ENDPOINT_URL;

    public async Task<string> GetTitleAsync(ServicesEnum service, string url, string fallbackTitle)
    {
        try
        {
            string text = null;
            switch (service)
            {
                case ServicesEnum.YOUTUBE:
                    if (url.Contains("youtube.com/shorts"))
                    {
                        string empty = "";
                        int num = url.LastIndexOf('/') + 1;
                        int num2 = url.IndexOf('?');
                        if (num >= 0 && num2 >= 0)
                        {
                            empty = url.Substring(num, num2 - num);
                        }
                        else
                        {
                            empty = url.Substring(num);
                        }

                        url = "https://www.youtube.com/watch?v=" + empty;
                    }

                    text = YOUTUBE_OEMBED_ENDPOINT + url;
                    break;
                case ServicesEnum.NICONICO:
                    text = NICONICO_OEMBED_ENDPOINT + url;
                    break;
                case ServicesEnum.VIMEO:
                    text = VIMEO_OEMBED_ENDPOINT + url;
                    break;
                case ServicesEnum.TWITCH_CLIP:
                    text = TWITCH_CLIP_OEMBED_ENDPOINT + url;
                    break;
                case ServicesEnum.TED:
                    url = url.Replace("{TED_SOURCE}", "{TED_TARGET}");
                    url = url.Replace("{TED_SUFFIX}", "");
                    text = TED_OEMBED_ENDPOINT + url;
                    break;
                case ServicesEnum.SOUNDCLOUD:
                    text = SOUNDCLOUD_OEMBED_ENDPOINT + url;
                    break;
                case ServicesEnum.IWARA:
                    text = IWARA_ENDPOINT + url;
                    break;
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
                    return TitleParseUtil.ParseCocotUrl(url) ?? fallbackTitle ?? url;
                default:
                    break;
            }

            if (string.IsNullOrEmpty(text))
            {
                return fallbackTitle;
            }

            oEmbedModel oEmbedInfo = await new rallaLio.Controllers.WebRequestController().GetJsonFromEndpoint<oEmbedModel>(text);
            if (oEmbedInfo == null)
            {
                return url;
            }

            return oEmbedInfo.Title ?? fallbackTitle;
        }
        catch (Exception)
        {
            return fallbackTitle ?? url;
        }
    }
}
