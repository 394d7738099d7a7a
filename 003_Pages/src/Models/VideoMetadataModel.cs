using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using rallaLio.Enums;

namespace rallaLio.Models
{
    /// <summary>
    /// What the app knows of a media item to play: where it comes from, how to play it, and how to show it.
    /// The members that one part of the app alone uses stand in the partial files beside this one.
    /// </summary>
    public partial class VideoMetadataModel
    {
        public StatusEnum Status { get; set; }

        /// <summary>The title the player window shows</summary>
        public string App { get; set; }

        public string WebSite { get; set; }

        public string MetadataWebSite { get; set; }

        public ServiceDatumModel VideoItemChannel { get; set; }

        public string[] VideoResourceUri { get; set; }

        public string[] AudioResourceUri { get; set; }

        /// <summary>The items of an album: title and address</summary>
        public ObservableCollection<KeyValuePair<string, Uri>> Thumbnails { get; set; }

        public bool IsAlbum { get; set; }

        /// <summary>The favourite the player shows in its navigator</summary>
        public FavoriteModel ContentNavigatorIsVisible { get; set; }

        public bool ActiveLinkNavigator { get; set; }
    }
}
