using GAAnalytics.Models;

namespace GAAnalytics.Events
{
    /// <summary>
    /// The identity of one analytics session
    /// </summary>
    public class SessionEvents : GoogleAnalitycsModel
    {
        public int SessionCount { get; set; }

        public SessionEvents(string clientId, string sessionId, int sessionCount)
        {
            this.ClientId = clientId;
            this.SessionId = sessionId;
            this.SessionCount = sessionCount;
        }
    }
}
