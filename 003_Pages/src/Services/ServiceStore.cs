using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Utils;

namespace rallaLio.Services
{
    /// <summary>
    /// Tells the service of an address and how its media is reached
    /// </summary>
    public class ServiceStore
    {
        public static ServiceStore Instance { get; } = new ServiceStore();

        private static readonly string[] MediaExtensions = { ".mp4", ".webm", ".mkv", ".mov", ".avi", ".m3u8", ".mpd", ".mp3", ".m4a", ".aac", ".ogg", ".flac", ".wav" };

        /// <summary>
        /// The service of the address: a media file plays directly, a page of any other site is searched for its player;
        /// null when the address is not one the app can open
        /// </summary>
        public Task<ServiceDatumModel> IdentifyAsync(ServiceDatumModel datum)
        {
            ServicesEnum service = IdentifyUtil.CheckServiceType(datum.Source);
            FileEnum file = FileEnum.EMBED;

            if (datum.Extension != null)
            {
                service = ServicesEnum.EXTENSION;
            }
            else if (service == ServicesEnum.None && Uri.TryCreate(datum.Source, UriKind.Absolute, out Uri local) && local.IsFile)
            {
                service = ServicesEnum.DIRECT;
                file = FileEnum.DIRECT;
            }
            else if (service == ServicesEnum.None)
            {
                return Task.FromResult<ServiceDatumModel>(null);
            }
            else if (service == ServicesEnum.URL)
            {
                bool media = MediaExtensions.Contains(Path.GetExtension(new Uri(datum.Source).AbsolutePath).ToLowerInvariant());

                service = media ? ServicesEnum.DIRECT : ServicesEnum.WEBPAGE;
                file = media ? FileEnum.DIRECT : FileEnum.WEBPAGE;
            }

            return Task.FromResult(new ServiceDatumModel(service, file, datum.Path, datum.Source, datum.PlaybackUri) { VideoId = datum.VideoId, Extension = datum.Extension });
        }
    }
}
