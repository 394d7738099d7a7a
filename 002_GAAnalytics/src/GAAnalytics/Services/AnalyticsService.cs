/*
 * Holds the measurement id and API secret. It builds an AnalyticsSession from a saved user
 * identity, copies both credentials into it, and keeps it as the current Session.
 */
using GAAnalytics.Models;
using System;
using System.Reflection;

namespace GAAnalytics.Services
{
    public class AnalyticsService
    {
        public string MeasurementId { get; }

        public string ApiSecret { get; }

        public AnalyticsSession Session { get; private set; }

        public AnalyticsService(string measurementId, string apiSecret)
        {
            this.MeasurementId = measurementId;
            this.ApiSecret = apiSecret;
        }

        /// <summary>
        /// starts the session of this user, on this application version and platform
        /// </summary>
        public AnalyticsSession CreateSession(GoogleAnalitycsModel session)
        {
            // GetEntryAssembly can return null, and the version is then null. The platform is the
            // name of the PlatformID enum value, for example Win32NT.
            this.Session = new AnalyticsSession(session, Assembly.GetEntryAssembly()?.GetName().Version, Environment.OSVersion.Platform.ToString())
            {
                MeasurementId = this.MeasurementId,
                ApiSecret = this.ApiSecret,
            };
            return this.Session;
        }
    }
}
