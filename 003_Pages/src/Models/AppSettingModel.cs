using Microsoft.UI.Xaml;

namespace rallaLio.Models
{
    /// <summary>
    /// The user's settings of the app, kept between runs
    /// </summary>
    public class AppSettingModel
    {
        public ElementTheme Theme { get; set; } = ElementTheme.Default;

        /// <summary>4K, WQHD, FHD, HD or Smartfon</summary>
        public string Resolution { get; set; }

        public bool VideoAutoPosition { get; set; }

        /// <summary>The page the app opens on (Option1 … Option4)</summary>
        public string StartPage { get; set; }

        /// <summary>The language of the app (en-US, ru-RU), empty for the system's</summary>
        public string Language { get; set; }

        public bool BrightData { get; set; }

        // The settings of the video player page

        public bool IsAutoPlay { get; set; }

        public bool IsHardwareAcceleration { get; set; } = true;

        /// <summary>The number of preview images along the seek bar</summary>
        public int TotalThumbnails { get; set; } = 10;
    }
}
