/*
 * Holds the identifiers of one analytics session and sends its session-start event. The
 * constructor takes the client and session ids from the given model and falls back to new GUIDs
 * where either is missing. The session count always comes from GetSessionCount. MeasurementId and
 * ApiSecret must be set before StartSessionTrack, which copies them into a new EventController
 * along with the ids, version and platform. The virtual id and count methods let subclasses supply
 * stored values.
 */
using GAAnalytics.Controllers;
using GAAnalytics.Models;
using System;
using System.Threading.Tasks;

namespace GAAnalytics.Services
{
    public class AnalyticsSession
    {
        private EventController _eventController;
        

        public EventController EventController
        {
            get { return _eventController; }
            set { _eventController = value; }
        }

        private string _clientId;

        public string ClientId
        {
            get { return _clientId; }
            set { _clientId = value; }
        }

        private string _sessionId;

        public string SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }

        private int _sessionCount;

        public int SessionCount
        {
            get { return _sessionCount; }
            set { _sessionCount = value; }
        }

        /// <summary>
        /// The collector's ids that the session's events are sent with
        /// </summary>
        internal string MeasurementId { get; set; }

        /// <summary>
        /// Read only when StartSessionTrack builds its controller, so a change affects later calls
        /// only.
        /// </summary>
        internal string ApiSecret { get; set; }

        private Version _appVersion;

        /// <summary>
        /// Kept protected; outside code only reaches it through the version passed to the
        /// controller.
        /// </summary>
        protected Version AppVersion
        {
            get { return _appVersion; }
            set { _appVersion = value; }
        }

        private string _platform;

        public string Platform
        {
            get { return _platform; }
            set { _platform = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AnalyticsSession(GoogleAnalitycsModel session, Version appVersion, string platform)
        {
            this.AppVersion = appVersion;
            this.Platform = platform;

            // Each id falls back on its own: a model with ClientId "abc" and a null SessionId
            // keeps "abc" and gets a fresh session GUID.
            if (session != null)
            {
                ClientId = session.ClientId ?? GetUniqueVisitorId();
                SessionId = session.SessionId ?? GenerateSessionId();
                // The count is never read from the model, so the base class always reports 1.
                SessionCount = GetSessionCount();

                return;
            }

            ClientId = GetUniqueVisitorId();
            SessionId = GenerateSessionId();           
            SessionCount = GetSessionCount();
        }

        /// <summary>
        /// sends the session start event
        /// </summary>
        public async Task StartSessionTrack()
        {
            // A new controller replaces any earlier one on each call.
            EventController = new EventController(
                new Events.SessionEvents(ClientId, SessionId, SessionCount), AppVersion, Platform)
            {
                MEASUREMENT_ID = MeasurementId,
                API_SECRET = ApiSecret,
            };

            if (EventController != null)
            {
                await EventController.PostSessionEvent();
            }
        }



        /// <summary>
        /// gets a unique user id
        /// </summary>
        protected virtual string GetUniqueVisitorId()
        {
            // Default GUID format: 36 characters with hyphens, different on every call.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        ///  gets the session count by the current user        
        /// </summary>
        protected virtual int GetSessionCount()
        {
            // Overrides can return a stored count instead.
            return 1;
        }

        /// <summary>
        /// Generate the session Id
        /// </summary>
        public virtual string GenerateSessionId()
        {
            // Each call returns a different id, so calling it later does not give back the current
            // SessionId.
            return Guid.NewGuid().ToString();
        }
    }
}
