using rallaLio.Navigation;

namespace rallaLio.Models
{
    /// <summary>
    /// What the web player of the radio page shows: its start page, the scripts that fit the page to it, and the radio it plays
    /// </summary>
    public partial class VideoMetadataModel
    {
        public string[] START_URLS { get; set; }

        public string[] PATCH_SCRIPTS { get; set; }

        public NavigationInfo NAVIGATION { get; set; }

        public string CURRENT_RADIO_URL { get; set; }

        public string CURRENT_RADIO_STATION { get; set; }
    }
}
