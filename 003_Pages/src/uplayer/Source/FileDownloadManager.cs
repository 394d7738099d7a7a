using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using uPlayer;
using rallaLio;
using rallaLio.APIs.Interfaces;
using rallaLio.Bot.PlayDB;
using rallaLio.Bot;
using rallaLio.Class;
using rallaLio.Enums;
using rallaLio.Globals;
using rallaLio.Helper;
using rallaLio.Interfaces;
using rallaLio.Main;
using rallaLio.Models;
using rallaLio.TagLib;
using rallaLio.VLCHelper;
using rallaLio.Windows;

namespace uPlayer.LatestLibrariesCheck
{
    public partial class FileDownloadManager
    {
        private readonly FavoriteShareDatumModel WhichLib;

        private readonly string dirS;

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

        public async Task getlink()
        {
            string link = WhichLib.Url.Trim();

            switch (WhichLib.ServiceType)
            {
                case ServicesEnum.Youtube:
                case ServicesEnum.Twitch:
                case ServicesEnum.Dailymotion:
                case ServicesEnum.Netflix:
                case ServicesEnum.Youku:
                case ServicesEnum.Reddit:
                case ServicesEnum.Discord:
                case ServicesEnum.Facebook:
                case ServicesEnum.PrimeVideo:
                case ServicesEnum.Crunchyroll:
                case ServicesEnum.Bilibili:
                case ServicesEnum.TencentVideo:
                case ServicesEnum.DisneyPlus:
                case ServicesEnum.Vimeo:
                case ServicesEnum.Spotify:
                case ServicesEnum.Soundcloud:
                case ServicesEnum.HBOMAX:
                case ServicesEnum.Hulu:
                case ServicesEnum.OKRU:
                case ServicesEnum.Coupangplay:
                case ServicesEnum.JioCinema:
                case ServicesEnum.Sbtvideos:
                case ServicesEnum.Radio:
                case ServicesEnum.PlayMedia:
                case ServicesEnum.Rumble:
                case ServicesEnum.ImageMedia:
                    link = linkPrefix + Uri.EscapeDataString(link);
                    break;

                case ServicesEnum.WebPage:
                    if (link != null && !link.ToLower().StartsWith("<unreadable-scheme>"))
                    {
                        link = "<unreadable-scheme-prefix>" + link;
                    }
                    link = linkPrefix + Uri.EscapeDataString(link);
                    break;

                case ServicesEnum.None:
                case ServicesEnum.VKvideo:
                case ServicesEnum.Tiktok:
                case ServicesEnum.Twitter:
                case ServicesEnum.Frame:
                case ServicesEnum.VideoOnline:
                case ServicesEnum.GallerySlider:
                case ServicesEnum.OthersServices:
                    break;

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
                Methods.OpenLink(link);
            }
            else
            {
                await GeneralDownload.DownloadLinkAsync(BuildDownloadLink(link));
            }

            try
            {
                string host = WhichLib.Url;
                host = host.Replace("<unreadable-strip-1>", "");
                host = host.Replace("<unreadable-strip-2>", "");
                host = host.Replace("<unreadable-strip-3>", "");
                host = host.Replace("<unreadable-strip-4>", "");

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
