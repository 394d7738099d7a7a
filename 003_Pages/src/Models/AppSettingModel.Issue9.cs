namespace rallaLio.Models
{
    /// <summary>
    /// The settings of the video player page
    /// </summary>
    public partial class AppSettingModel
    {
        public bool IsAutoPlay { get; set; }

        public bool IsHardwareAcceleration { get; set; } = true;

        /// <summary>The number of preview images along the seek bar</summary>
        public int TotalThumbnails { get; set; } = 10;
    }
}
