using rallaLio.Logic;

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
    }
}
