using rallaLio.Enums;

namespace rallaLio.Models
{
    /// <summary>
    /// A media item's service, its kind of file, and the addresses it is read and played from
    /// </summary>
    public class ServiceDatumModel
    {
        public ServicesEnum Service { get; set; }

        public FileEnum FileType { get; set; }

        public string Path { get; set; }

        public string Source { get; set; }

        public string PlaybackUri { get; set; }

        /// <summary>Whether the service may be played and searched</summary>
        public ServiceStateEnum STATE { get; set; }

        // What resolving an address finds of it: the id of its video, the extension that handles it, and what it holds

        public string VideoId { get; set; }

        public string Extension { get; set; }

        public SourceKindEnum Kind { get; set; }

        public ServiceDatumModel()
        {
        }

        public ServiceDatumModel(ServicesEnum service, FileEnum fileType, string path, string source, string playbackUri)
        {
            Service = service;
            FileType = fileType;
            Path = path;
            Source = source;
            PlaybackUri = playbackUri;
        }
    }
}
