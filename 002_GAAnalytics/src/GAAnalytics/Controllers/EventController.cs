/*
 * Builds Measurement Protocol payloads for session start, page view, share and custom events and
 * posts each one through the inherited PostAsync helper. Each public method makes a fresh
 * MeasurementProtocolModel holding one Event, formats the collect URL from the current measurement
 * id and secret, and awaits the post. Page view and custom events share the construction time
 * stored in StartApplicationTime to compute engagement time. Every method swallows its exceptions,
 * so a failed or rejected send never reaches the caller and cannot be detected from here.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using GAAnalytics.Services;
using GAAnalytics.Enums;
using GAAnalytics.Models;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace GAAnalytics.Controllers
{
    public class EventController : ServiceBase
    {
        /// <summary>
        /// Set once in the constructor, so engagement time is measured from when this controller
        /// was created, using local clock time.
        /// </summary>
        private DateTime StartApplicationTime
        {
            get; set;
        }

        public string Platform
        {
            get; set;
        } = String.Empty;

        public readonly GoogleAnalitycsModel GoogleAnalitycs;
        private readonly Version appVersion;

        /// <summary>
        /// The base host comes from the GAANALYTICS_COLLECTOR environment variable when it is set;
        /// placeholder {0} takes the measurement id and {1} the API secret.
        /// </summary>
        private string GENERAL_URL = (Environment.GetEnvironmentVariable("GAANALYTICS_COLLECTOR") ?? "https://analytics.example") + "/mp/collect?measurement_id={0}&api_secret={1}";
        /// <summary>
        /// Not readonly, so code in the same assembly can replace it; the URL is formatted on every
        /// call, so a change applies to the next event sent.
        /// </summary>
        internal string API_SECRET = "YOUR_API_SECRET";
        internal string MEASUREMENT_ID = "YOUR_MEASUREMENT_ID";

	    public EventController(
            GoogleAnalitycsModel GoogleAnalitycs,
            Version appVersion,
            string platform
        )
        {
            this.GoogleAnalitycs = GoogleAnalitycs;
            this.appVersion = appVersion;
            this.StartApplicationTime = DateTime.Now;
            this.Platform = platform;
        }

        /// <summary>
        /// Unlike the other event methods, this one checks only for a missing model and does not
        /// require GACookies, and it does not call SetAdsClicked.
        /// </summary>
        public async Task PostSessionEvent()
        {
            if (this.GoogleAnalitycs == null) return;

            try
            {
                var measurementProtocol = new MeasurementProtocolModel();
                var @event = new Event();

                //client
                measurementProtocol.AddClientId(this.GoogleAnalitycs.ClientId);

                //event name
                @event.name = EventType.session_start.ToString();

                //params
                dynamic sessionParams = new JObject();
                sessionParams.session_id = this.GoogleAnalitycs.SessionId;
                // When the model is a SessionEvents its SessionCount is used; for any other model
                // type the cast yields null and the number falls back to 1.
                sessionParams.ga_session_number = (this.GoogleAnalitycs as Events.SessionEvents)?.SessionCount ?? 1;
                sessionParams.engagement_time_msec = "1";
                sessionParams.debug_mode = false;

                @event.params_ = sessionParams;

                string url = string.Format(GENERAL_URL, MEASUREMENT_ID, API_SECRET);

                measurementProtocol.events = new List<Event>();
                measurementProtocol.events.Add(@event);

                // Awaited inside the try, so a network or serialization failure is caught and
                // discarded by the empty catch below.
                await this.PostAsync<string>(url, GetDefaltHttpObject(measurementProtocol));
            }
            catch
            {
            }
        }

        public async Task OnPageViewEvent(string pageTitle)
        {
            // A null, empty or whitespace GACookies value makes the call return without sending
            // anything.
            if (this.GoogleAnalitycs == null || string.IsNullOrWhiteSpace(this.GoogleAnalitycs.GACookies)) return;

            try
            {
                var measurementProtocol = new MeasurementProtocolModel();
                var @event = new Event();

                //client
                measurementProtocol.AddClientId(this.GoogleAnalitycs.ClientId);

                measurementProtocol.SetAdsClicked(true);

                //event name
                @event.name = EventType.page_view.ToString();

                var pageViewParams = new PageViewParams();
                pageViewParams.page_title = pageTitle;

                //user
                pageViewParams.user_id = this.GoogleAnalitycs.User;

                //engagement time since the application started
                TimeSpan engagementTime = DateTime.Now - this.StartApplicationTime;
                // Fractional milliseconds are truncated; for example, 90.5 seconds after
                // construction gives 90500, sent as the string "90500".
                long engagementTimeMsec = (long)engagementTime.TotalMilliseconds;
                pageViewParams.engagement_time_msec = engagementTimeMsec.ToString();
                pageViewParams.debug_mode = false;

                @event.params_ = pageViewParams;

                string url = string.Format(GENERAL_URL, MEASUREMENT_ID, API_SECRET);

                measurementProtocol.events = new List<Event>();
                measurementProtocol.events.Add(@event);

                await this.PostAsync<string>(url, GetDefaltHttpObject(measurementProtocol));

            }


            catch
            {
            }
        }
        /// <summary>
        /// Sends a share event whose content_type is always "social"; methodName and contentId are
        /// passed through unchanged.
        /// </summary>
        public async Task OnShareEvent(string methodName, string contentId)
        {
            if (this.GoogleAnalitycs == null || string.IsNullOrWhiteSpace(this.GoogleAnalitycs.GACookies)) return;

            try
            {
                var measurementProtocol = new MeasurementProtocolModel();
                var @event = new Event();

                //event name
                @event.name = EventType.share.ToString();

                //client
                measurementProtocol.AddClientId(this.GoogleAnalitycs.ClientId);

                measurementProtocol.SetAdsClicked(true);

                //params
                dynamic shareParams = new JObject();
                shareParams.method = methodName;
                shareParams.content_type = "social";
                shareParams.content_id = contentId;

                //user
                shareParams.user_id = this.GoogleAnalitycs.User;

                // Share events report a fixed engagement time of "1" rather than the time elapsed
                // since construction.
                shareParams.engagement_time_msec = "1";
                shareParams.debug_mode = false;

                @event.params_ = shareParams;

                string url = string.Format(GENERAL_URL, MEASUREMENT_ID, API_SECRET);

                measurementProtocol.events = new List<Event>();
                measurementProtocol.events.Add(@event);

                await this.PostAsync<string>(url, GetDefaltHttpObject(measurementProtocol));
            }
            catch
            {
            }
        }
        /// <summary>
        /// The event name is used as given, and also lowercased to build the name of the single
        /// title parameter.
        /// </summary>
        public async Task OnCustomEvent(string eventName, string pageTitle)
        {

            if (this.GoogleAnalitycs == null || string.IsNullOrWhiteSpace(this.GoogleAnalitycs.GACookies)) return;

            try
            {
                var measurementProtocol = new MeasurementProtocolModel();
                var @event = new Event();

                //client
                measurementProtocol.AddClientId(this.GoogleAnalitycs.ClientId);

                measurementProtocol.SetAdsClicked(true);

                //engagement time since the application started
                TimeSpan engagementTime = DateTime.Now - this.StartApplicationTime;
                long engagementTimeMsec = (long)engagementTime.TotalMilliseconds;

                @event.name = eventName;

                dynamic customParams = new JObject();
                // For example, eventName "OS_Version" gives the key "title_os_version"; a null
                // eventName throws here and the exception is swallowed, so nothing is sent.
                string titleKey = string.Concat("title_", eventName.ToLower());
                // Added by key because the property name is only known at run time; pageTitle is
                // stored as a JSON string value.
                customParams.Add(titleKey, pageTitle);

                //user
                customParams.user_id = this.GoogleAnalitycs.User;

                customParams.engagement_time_msec = engagementTimeMsec.ToString();
                customParams.debug_mode = false;

                @event.params_ = customParams;

                string url = string.Format(GENERAL_URL, MEASUREMENT_ID, API_SECRET);

                measurementProtocol.events = new List<Event>();
                measurementProtocol.events.Add(@event);

                await this.PostAsync<string>(url, GetDefaltHttpObject(measurementProtocol));
            }
            catch
            {
            }

        }

        /// <summary>
        /// Despite the name, this sends two custom events in order: the OS version string, then the
        /// app version followed by the platform.
        /// </summary>
        public async Task GetOSVersionEvent()
        {
            try
            {
                string osVersion = Environment.OSVersion.ToString();
                // For example, version 1.2.3 on platform "Windows" gives "1.2.3 Windows".
                string appInfo = string.Format("{0} {1}", this.appVersion, this.Platform);

                // OnCustomEvent catches its own errors and returns early when GACookies is blank,
                // so both events can be skipped silently and the second still runs if the first
                // fails.
                await this.OnCustomEvent("os_version", osVersion);
                await this.OnCustomEvent("app_version", appInfo);
            }
            catch (Exception)
            {
            }
        }
    }
}
