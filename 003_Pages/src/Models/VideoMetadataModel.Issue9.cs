using System.Collections.Generic;
using rallaLio.Enums;

namespace rallaLio.Models
{
    /// <summary>
    /// What resolving an address (VideoRequest, WebPlayerService) and the players read of a media item
    /// </summary>
    public partial class VideoMetadataModel
    {
        public string ID { get; set; }

        public string Thumbnail { get; set; }

        public string Poster { get; set; }

        public string Author { get; set; }

        public string Description { get; set; }

        /// <summary>The referer, origin and user agent the streams are played with</summary>
        public string[] Hints { get; set; }

        public string UserAgent { get; set; }

        /// <summary>The stream a web player was found playing</summary>
        public ServiceDatumModel Stream { get; set; } = new ServiceDatumModel();

        /// <summary>The media link a web player requested</summary>
        public string Link { get; set; }

        /// <summary>The player that plays the item: 0 when none was found</summary>
        public int PlayerService { get; set; }

        public string Format { get; set; }

        public string[] Arguments { get; set; }

        /// <summary>The address of the next item of a playlist, when there is one</summary>
        public string VideoPathAvailable { get; set; }

        /// <summary>The desktop window the player shows, instead of a media item</summary>
        public WindowsModel Window { get; set; }

        public List<FileEnum> FileTypes { get; set; }
    }
}
