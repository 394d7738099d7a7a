namespace rallaLio.Enums
{
    /// <summary>
    /// The service or kind of source a media item comes from
    /// </summary>
    public enum ServicesEnum
    {
        YOUTUBE,
        None,
        ARCHIVE,
        Aparat,
        Array,
        AudioFile,
        BILIBILI,
        BITCHUTE,
        COCOT,
        CUSTOM,
        Coupangplay,
        Crunchyroll,
        DAILYMOTION,
        DIRECT,
        DROPBOX,
        DROPBOX_FILES,
        Database,
        Discord,
        DisneyPlus,
        Document,
        EXTENSION,
        EXTERNAL,
        FACEBOOK,
        File,
        FileText,
        Folder,
        Frame,
        GDRIVE,
        GallerySlider,
        HBOMAX,
        HLS,
        Hulu,
        IMGUR,
        INSTAGRAM,
        IPTV,
        IWARA,
        ImageFile,
        ImageMedia,
        Images,
        InfoWatch,
        JioCinema,
        KICK,
        Local,
        M3U,
        METACAFE,
        MIXCLOUD,
        MediaAudio,
        NICONICO,
        NICONICO_LIVE,
        NTS,
        Nasimu,
        Netflix,
        ODYSEE,
        OKRU,
        ONEDRIVE,
        Openload,
        Other,
        OthersServices,
        PEERTUBE,
        PODCAST,
        Pdf,
        PlayMedia,
        Plex,
        PrimeVideo,
        RADIME_FM,
        RADIO,
        REDDIT,
        RUMBLE,
        Rubika,
        SOUNDCLOUD,
        STREAMABLE,
        STREAMABLE_CLIPS,
        Sbtvideos,
        SomaFM,
        Spotify,
        TED,
        TIKTOK,
        TWITCH,
        TWITCH_CLIP,
        TWITTER,
        TWITTER_SPACE,
        Telewebion,
        TencentVideo,
        TextEditor,
        URL,
        VIMEO,
        VK,
        VKvideo,
        VideoFile,
        VideoOnline,
        WEB,
        WEBPAGE,
        WebTv,
        Windows,
        X,
        XIPH,
        YOUTUBE_LIVE,
        Youku
    }

    /// <summary>
    /// How a favourite or a file is opened
    /// </summary>
    public enum FileEnum
    {
        NONE,
        Audio,
        Csv,
        DIRECT,
        EMBED,
        Json,
        Link,
        PLAYLIST,
        Stream,
        Text,
        Video,
        Videos,
        WEBPAGE,
        Websites,
        Window,
        Youtube
    }

    /// <summary>
    /// The progress of a loading step
    /// </summary>
    public enum ProgressEnum
    {
        UNDEFINED,
        Loading,
        Done,
        FINISHED,
        Failed
    }

    /// <summary>
    /// The state of a request
    /// </summary>
    public enum StatusEnum
    {
        None,
        PENDING,
        Ready,
        Ok
    }

    /// <summary>
    /// The scheme a shortcut or request uses
    /// </summary>
    public enum SchemeEnum
    {
        None,
        Http,
        Https
    }

    /// <summary>
    /// Whether a service is enabled
    /// </summary>
    public enum ServiceStateEnum
    {
        DISABLED,
        ENABLED
    }

    /// <summary>
    /// What a media source holds
    /// </summary>
    public enum SourceKindEnum
    {
        Video,
        Playlist
    }

    /// <summary>
    /// The choices of the Bright Data consent
    /// </summary>
    public enum BrdMessageEnum
    {
        init,
        noOpen,
        reconnect
    }
}

namespace rallaLio.Enums
{
    /// <summary>
    /// The radio list being browsed: the countries, or the stations of one
    /// </summary>
    public enum RadioSourceSearchEnum
    {
        COUNTRY_LIST,
        STATION_LIST
    }

    /// <summary>
    /// The actions a page runs on its media player
    /// </summary>
    public enum MediaActions
    {
        PlayPause
    }

    /// <summary>
    /// The glyphs of the player's buttons
    /// </summary>
    public static class Symbols
    {
        public const string FullScreenMaximize = "\uE740";
        public const string FullScreenMinimize = "\uE73F";
    }
}
