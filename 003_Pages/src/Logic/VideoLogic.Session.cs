using rallaLio.Enums;

namespace rallaLio.Logic
{
    /// <summary>
    /// The state of the session that its video window shows
    /// </summary>
    public sealed partial class VideoLogic
    {
        public PlayerWindowState WindowState { get; set; }

        /// <summary>Whether the item is a stream, which is not kept as a favourite unless it is local</summary>
        public bool IsStreaming => METADATA?.VideoItemChannel?.FileType == FileEnum.Stream;

        /// <summary>Whether the window shows its playback controls</summary>
        public bool ShowControls { get; set; } = true;

        /// <summary>The app around the window: its navigation and favourites dialog</summary>
        public PlayerShell Shell { get; set; }
    }
}
