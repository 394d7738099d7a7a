using System.Threading.Tasks;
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

        partial void StartSession()
        {
            Session = new VideoLogic(Data, Title);
            Session.Shell = new PlayerShell(Session);
            _ = Session.InitializeTasks();
        }

        /// <summary>
        /// A video plays in the session's video window; this window stays hidden and follows it: closing one closes the other
        /// </summary>
        private Task ShowVideoWindowAsync(VideoMetadataModel video)
        {
            Session.VideoWindow = new VideoPlayerWindow(Session);
            Session.VideoWindow.Closed += (_, _) => Dispose();
            return Session.VideoWindow.ShowAsync(new PlayerPageView(video, this));
        }
    }
}
