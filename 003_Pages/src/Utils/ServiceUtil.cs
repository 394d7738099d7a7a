/*
 * Maps service types and URLs to menu icons and login pages, and turns the stored resolution
 * setting into a pixel height. It also builds a favorite entry for a YouTube video ID. Service
 * detection is delegated to IdentifyUtil. The video entry gets its title through
 * MediaDataHandlingUtil, with the watch URL as fallback.
 */
using rallaLio.Enums;
using rallaLio.Models;
using System;
using System.Threading.Tasks;

namespace rallaLio.Utils
{
    public class ServiceUtil
    {
        public static string RADIO_IMAGE_ENDPOINT = "https://radio-images.example/media/Radio/channel/";

        public static ServicesEnum Type(string input)
        {
            return IdentifyUtil.CheckServiceType(input);
        }

        /// <summary>
        /// Types without a dedicated asset get an empty string, so callers must treat "" as no
        /// icon.
        /// </summary>
        public static string FavoriteIcon(ServicesEnum serviceType)
        {
            switch (serviceType)
            {
                case ServicesEnum.NICONICO:
                    return "/Assets/NicoMenu.png";
                case ServicesEnum.YOUTUBE:
                case ServicesEnum.YOUTUBE_LIVE:
                    return "/Assets/YoutubeMenu.png";
                case ServicesEnum.PEERTUBE:
                    return "/Assets/PeerTube.png";
                case ServicesEnum.VIMEO:
                    return "/Assets/VimeoMenu.png";
                case ServicesEnum.FACEBOOK:
                    return "/Assets/FbMenu.png";
                case ServicesEnum.METACAFE:
                    return "/Assets/MetacafeMenu.png";
                case ServicesEnum.DAILYMOTION:
                    return "/Assets/DailyMenu.png";
                case ServicesEnum.TWITTER:
                case ServicesEnum.X:
                    return "/Assets/TwitterMenu.png";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Matches the whole string exactly, scheme and trailing slash included. Any other form,
        /// such as one with a path or without the slash, gives null.
        /// </summary>
        public static string LoginPageByUrl(string uri)
        {
            switch (uri)
            {
                case "https://www.youtube.com/":
                case "http://www.youtube.com/":
                    return "https://accounts.google.com/ServiceLogin/identifier?service=youtube";
                case "https://twitter.com/":
                case "http://twitter.com/":
                    return "https://twitter.com/login";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null for services with no known login page.
        /// </summary>
        public static string LoginPageByServiceType(ServicesEnum serviceType)
        {
            switch (serviceType)
            {
                case ServicesEnum.YOUTUBE:
                case ServicesEnum.YOUTUBE_LIVE:
                    return "https://accounts.google.com/ServiceLogin/identifier?service=youtube";
                case ServicesEnum.NICONICO:
                    return "https://account.nicovideo.jp/login?next_url=https:%2F%2Fwww.nicovideo.jp%2F&site=niconico";
                case ServicesEnum.TWITTER:
                case ServicesEnum.X:
                    return "https://twitter.com/login";
                default:
                    return null;
            }
        }

        public static int GetResolution()
        {
            // Setting names map to pixel heights: "FHD" gives 1080, "4K" gives 4000, and an
            // unrecognized or missing name gives 250.
            return rallaLio.Services.ApplicationService.AppSettingModel.Resolution switch
            {
                "4K" => 4000, 
                "WQHD" => 1440, 
                "FHD" => 1080, 
                "HD" => 720, 
                "Smartfon" => 360, 
                _ => 250, 
            };
        }

        /// <summary>
        /// The title comes from a network lookup. If that fails, the title is the watch URL itself,
        /// because that URL is passed as the fallback. IMAGE is left null and Date is the local
        /// time of the call.
        /// </summary>
        public static async Task<FavoriteModel> GetYoutubeVideoInfo(string videoId)
        {
            FavoriteModel data = new FavoriteModel();
            string url = "https://www.youtube.com/watch?v=" + videoId;
            string requestUrl = url;
            ServicesEnum service = ServicesEnum.YOUTUBE;
            MediaDataHandlingUtil util = new MediaDataHandlingUtil();
            string title = await util.GetTitleAsync(service, requestUrl, url);
            data.Title = title;
            data.URL = url;
            data.ORIGIN_URL = url;
            data.ServiceType = service;
            data.Date = DateTime.Now;
            data.IMAGE = null;
            return data;
        }

        /// <summary>
        /// Returns the text between the first '=' and the first '&amp;'. For "watch?v=abc&amp;t=5",
        /// start is 8 and end is 11, giving "abc". Without '&amp;' the rest after '=' is returned.
        /// Without '=', start is 0 and the whole string comes back. A null path yields an empty
        /// string.
        /// </summary>
        private static string GetParamId(string path)
        {
            string url = path;
            string id = "";
            if (url != null)
            {
                int start = url.IndexOf("=") + 1;
                int end = url.IndexOf("&");
                id = ((end != -1) ? url.Substring(start, end - start) : url.Substring(start));
            }

            return id;
        }
    }
}
