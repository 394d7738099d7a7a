using GAAnalytics.Models;

namespace GAAnalytics.Events
{
    /// <summary>
    /// The identity of one analytics session
    /// </summary>
    public class SessionEvents : GoogleAnalitycsModel
    {
        /// <summary>
        /// Sent as ga_session_number by the session start event.
        /// </summary>
        public int SessionCount { get; set; }

        public SessionEvents(string clientId, string sessionId, int sessionCount)
        {
            this.ClientId = clientId;
            this.SessionId = sessionId;
            this.SessionCount = sessionCount;

            // the analytics cookie of this client (_ga), which the user's events are sent under
            this.GACookies = "GA1.1." + clientId;
        }
    }
}
