using System.Linq;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Logic;
using rallaLio.Models;
using rallaLio.Pages;

namespace rallaLio
{
    public sealed partial class PlayerWindow
    {
        /// <summary>
        /// The session of what the window plays: its saved and locked state, volume and transparency
        /// </summary>
        public VideoLogic Session { get; private set; }

        /// <summary>
        /// Builds the session and its shell, then starts InitializeTasks without awaiting it.
        /// </summary>
        partial void StartSession()
        {
            Session = new VideoLogic(Data, Title);
            Session.Shell = new PlayerShell(Session);
            _ = Session.InitializeTasks();
        }

        /// <summary>
        /// A video plays in the session's video window; this window stays hidden and follows it: closing one closes the other.
        /// An address that is no media file (a web page) plays what it resolves to
        /// </summary>
        private async Task ShowVideoWindowAsync(VideoMetadataModel video)
        {
            Session.VideoWindow = new VideoPlayerWindow(Session);
            // Closing the video window disposes this window too.
            Session.VideoWindow.Closed += (_, _) => Dispose();
            await Session.VideoWindow.ShowAsync(new PlayerPageView(video, this));

            string address = video.VideoResourceUri?.FirstOrDefault();
            // When the item has no channel, default stands in as the service.
            ServicesEnum service = video.VideoItemChannel?.Service ?? default;
            // An address the catalog already knows plays as it is. Any other address is resolved
            // through ExecuteAsync, and the result replaces the page in the video window.
            if (address is not null && Services.StreamCatalog.Instance.Find(address, service) is null)
                await ExecuteAsync(address, service);
        }
    }
}
