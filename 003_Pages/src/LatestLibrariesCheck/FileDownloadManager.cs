/*
 * Builds a link from a saved favorite's share URL according to its service type, then either opens
 * it or hands it to a download routine, depending on the directory string given at construction.
 * Afterwards it derives a host name from the same URL and, when a main page exists, asks the
 * favorites manager to save that site's icon.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using uPlayer;
using rallaLio;
using rallaLio.Enums;
using rallaLio.Interfaces;
using rallaLio.Models;
using rallaLio.Pages;
using rallaLio.Utils;

namespace uPlayer.LatestLibrariesCheck
{
    public partial class FileDownloadManager
    {
        /// <summary>
        /// The favorite whose SHARE_URL and ServiceType drive getlink.
        /// </summary>
        private readonly FavoriteShareDatumModel WhichLib;

        /// <summary>
        /// The value "SO" selects opening the link in the launcher instead of downloading, and this
        /// string is also passed when saving the site icon.
        /// </summary>
        private readonly string dirS;

        /// <summary>
        /// Prepended to the escaped share URL for the services handled by the first two switch
        /// groups.
        /// </summary>
        private string linkPrefix = "<unreadable-1>";
        private string linkTemplate2 = "<unreadable-2>";
        private string linkTemplate3 = "<unreadable-3>";
        private string linkTemplate4 = "<unreadable-4>";
        private string linkTemplate5 = "<unreadable-5>";
        private string linkTemplate6 = "<unreadable-6>";
        private string linkTemplate7 = "<unreadable-7>";
        private string linkTemplate8 = "<unreadable-8>";
        private string linkTemplate9 = "<unreadable-9>";
        private string linkTemplate10 = "<unreadable-10>";
        private string linkTemplate11 = "<unreadable-11>";
        private string linkTemplate12 = "<unreadable-12>";
        private string linkTemplate13 = "<unreadable-13>";

        public FileDownloadManager(FavoriteShareDatumModel video, string dirf)
        {
            WhichLib = video;

            dirS = dirf;
        }

        /// <summary>
        /// Exceptions from Trim, opening or downloading reach the caller, while failures in the
        /// icon step are swallowed.
        /// </summary>
        public async Task getlink()
        {
            // A null SHARE_URL throws here; only this copy is trimmed, and the host step below
            // reads the untrimmed value.
            string link = WhichLib.SHARE_URL.Trim();

            switch (WhichLib.ServiceType)
            {
                case ServicesEnum.YOUTUBE:
                case ServicesEnum.TWITCH:
                case ServicesEnum.DAILYMOTION:
                case ServicesEnum.Netflix:
                case ServicesEnum.Youku:
                case ServicesEnum.REDDIT:
                case ServicesEnum.Discord:
                case ServicesEnum.FACEBOOK:
                case ServicesEnum.PrimeVideo:
                case ServicesEnum.Crunchyroll:
                case ServicesEnum.BILIBILI:
                case ServicesEnum.TencentVideo:
                case ServicesEnum.DisneyPlus:
                case ServicesEnum.VIMEO:
                case ServicesEnum.Spotify:
                case ServicesEnum.SOUNDCLOUD:
                case ServicesEnum.HBOMAX:
                case ServicesEnum.Hulu:
                case ServicesEnum.OKRU:
                case ServicesEnum.Coupangplay:
                case ServicesEnum.JioCinema:
                case ServicesEnum.Sbtvideos:
                case ServicesEnum.RADIO:
                case ServicesEnum.PlayMedia:
                case ServicesEnum.RUMBLE:
                case ServicesEnum.ImageMedia:
                    // EscapeDataString encodes reserved characters, so "a b/c" becomes "a%20b%2Fc"
                    // and the whole URL travels as one value after the prefix.
                    link = linkPrefix + Uri.EscapeDataString(link);
                    break;

                case ServicesEnum.WEBPAGE:
                    // The check ignores case, and a page address lacking the expected scheme gets
                    // it prepended before escaping.
                    if (link != null && !link.ToLower().StartsWith("<unreadable-scheme>"))
                    {
                        link = "<unreadable-scheme-prefix>" + link;
                    }
                    link = linkPrefix + Uri.EscapeDataString(link);
                    break;

                // These types keep the trimmed URL as it is, with no prefix or escaping.
                case ServicesEnum.None:
                case ServicesEnum.VKvideo:
                case ServicesEnum.TIKTOK:
                case ServicesEnum.TWITTER:
                case ServicesEnum.Frame:
                case ServicesEnum.VideoOnline:
                case ServicesEnum.GallerySlider:
                case ServicesEnum.OthersServices:
                    break;

                // Local, file and unlisted types return early, so nothing is opened, downloaded or
                // saved.
                case ServicesEnum.VideoFile:
                case ServicesEnum.AudioFile:
                case ServicesEnum.ImageFile:
                case ServicesEnum.File:
                case ServicesEnum.Folder:
                case ServicesEnum.Windows:
                case ServicesEnum.Plex:
                default:
                    return;
            }

            if (dirS.Equals("SO"))
            {
                await LauncherHelper.OpenUrlAsync(link);
            }
            else
            {
                // The prepared link goes through BuildDownloadLink before it is downloaded.
                await GeneralDownload.DownloadLinkAsync(BuildDownloadLink(link));
            }

            try
            {
                string host = WhichLib.SHARE_URL;
                // Removes four fixed substrings from the raw URL before parsing it as an absolute
                // URI.
                host = host.Replace("<unreadable-strip-1>", "");
                host = host.Replace("<unreadable-strip-2>", "");
                host = host.Replace("<unreadable-strip-3>", "");
                host = host.Replace("<unreadable-strip-4>", "");

                // There are three outcomes: a parsable web URI yields its Host, a file URI a fixed
                // host name, and anything unparsable the default host.
                if (Uri.TryCreate(host, UriKind.Absolute, out Uri siteUri))
                {
                    if (!siteUri.IsFile)
                    {
                        host = siteUri?.Host ?? "<unreadable-default-host>";
                    }
                    else
                    {
                        host = "<unreadable-file-host>";
                    }
                }
                else
                {
                    host = "<unreadable-default-host>";
                }

                // The icon save is skipped when MainPage.Current is null.
                if (MainPage.Current is not null)
                {
                    await MainPage.Current.FavoritesManager.SaveSiteIconAsync(dirS, host);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
