namespace rallaLio.Models
{
    public partial class AppSettingModel
    {
        public bool VideoAutoPosition { get; set; }

        /// <summary>The page the app opens on (Option1 … Option4)</summary>
        public string StartPage { get; set; }

        /// <summary>The language of the app (en-US, ru-RU), empty for the system's</summary>
        public string Language { get; set; }

        public bool BrightData { get; set; }
    }
}
