using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using rallaLio.Enums;
using rallaLio.Navigation;

namespace rallaLio.Models
{
    /// <summary>
    /// What the app knows of a media item to play: where it comes from, how to play it, and how to show it
    /// </summary>
    public class VideoMetadataModel
    {
        public StatusEnum Status { get; set; }

        /// <summary>The title the player window shows</summary>
        public string App { get; set; }

        public string WebSite { get; set; }

        public string MetadataWebSite { get; set; }

        /// <summary>
        /// GetVideoMetadata builds this as a link of the URL's service, and Apply builds it as a
        /// direct extension item.
        /// </summary>
        public ServiceDatumModel VideoItemChannel { get; set; }

        /// <summary>
        /// Both builders here put a single address in this field and leave AudioResourceUri empty
        /// rather than null.
        /// </summary>
        public string[] VideoResourceUri { get; set; }

        public string[] AudioResourceUri { get; set; }

        /// <summary>The items of an album: title and address</summary>
        public ObservableCollection<KeyValuePair<string, Uri>> Thumbnails { get; set; }

        /// <summary>
        /// When true, the album's items are in Thumbnails.
        /// </summary>
        public bool IsAlbum { get; set; }

        /// <summary>The favourite the player shows in its navigator</summary>
        public FavoriteModel NavigatorFavorite { get; set; }

        public bool ActiveLinkNavigator { get; set; }

        // What resolving an address (VideoRequest, WebPlayerService) and the players read of a media item

        public string ID { get; set; }

        /// <summary>
        /// Apply fills this from the extension's thumbnail.
        /// </summary>
        public string Thumbnail { get; set; }

        public string Poster { get; set; }

        public string Author { get; set; }

        public string Description { get; set; }

        /// <summary>The referer, origin and user agent the streams are played with</summary>
        public string[] Hints { get; set; }

        /// <summary>
        /// Apply fills this from the extension's agent.
        /// </summary>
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
        public string NextItemUrl { get; set; }

        /// <summary>The desktop window the player shows, instead of a media item</summary>
        public WindowsModel Window { get; set; }

        public List<FileEnum> FileTypes { get; set; }

        // What the web player of the radio page shows: its start page, the scripts that fit the page to it, and the radio it plays

        public string[] START_URLS { get; set; }

        public string[] PATCH_SCRIPTS { get; set; }

        public NavigationInfo NAVIGATION { get; set; }

        public string CURRENT_RADIO_URL { get; set; }

        public string CURRENT_RADIO_STATION { get; set; }
    }
}
