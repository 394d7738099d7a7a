/*
 * Configures an HttpClient for the Twitch or Dailymotion API, selected by a DomainType value. The
 * base address comes from an environment variable or a built-in fallback URL, and Twitch requests
 * also carry a Client-ID header. The token-taking constructor adds a Bearer Authorization header
 * and always requests JSON responses.
 */
using Authenticate.Enums;
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Authenticate.RequestHandlers
{
    public class HttpClientWrapper : HttpClient
    {
        #region TWITCH SERVICE FIELDS

        private const string TwitchClientID = "YOUR_TWITCH_CLIENT_ID";
        /// <summary>
        /// This is read on every access, so a changed TWITCH_API_URL affects only clients
        /// constructed afterwards. The trailing slash matters: a relative path "users" resolves to
        /// helix/users, while without the slash it would replace "helix".
        /// </summary>
        private static string TwitchBaseUri => Environment.GetEnvironmentVariable("TWITCH_API_URL") ?? "https://api.twitch.tv/helix/";
        private const string TwitchToken = "";

        #endregion

        #region DAILYMOTION SERVICE FIELDS

        /// <summary>
        /// This is internal rather than private, so other code in the assembly can read the same
        /// URL. An override set through the environment needs a trailing slash too.
        /// </summary>
        internal static string DailyMotionBaseUri => Environment.GetEnvironmentVariable("DAILYMOTION_API_URL") ?? "https://api.dailymotion.com/";
        #endregion

        #region CONSTRUCTORS
        public HttpClientWrapper(DomainType domainType)
        {
            #region SWITCH DOMAIN TYPE
            switch (domainType)
            {
                case DomainType.Twitch:
                    #region SET DEFAULT HTTPCLIENT PROPERTIES

                    // Set base api uri.
                    BaseAddress = new Uri(TwitchBaseUri);

                    // Set header "Client-ID"
                    DefaultRequestHeaders.Add("Client-ID", TwitchClientID);

                    break;
                #endregion

                case DomainType.Dailymotion:
                    #region SET DEFAULT HTTPCLIENT PROPERTIES

                    // Set base api uri.
                    BaseAddress = new Uri(DailyMotionBaseUri);

                    #endregion
                    break;

                // Any other DomainType leaves BaseAddress unset, so requests made through this
                // client must use absolute URIs.
                default:
                    break;
                #endregion
            }
        }

        public HttpClientWrapper(string token, DomainType domainType)
        {
            // A null token skips the whole switch, leaving no base address, Client-ID or
            // Authorization header. The Accept header below is still added.
            if (token != null)
            {
                #region SWITCH DOMAIN TYPE
                switch (domainType)
                {
                    case DomainType.Twitch:
                        #region SET DEFAULT HTTPCLIENT PROPERTIES

                        // Set base api uri.
                        BaseAddress = new Uri(TwitchBaseUri);

                        // Set header "Client-ID"
                        DefaultRequestHeaders.Add("Client-ID", TwitchClientID);

                        // Set Authorization header value "Bearer {token}".
                        DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                        #endregion
                        break;

                    // Dailymotion gets no Client-ID header, only the Bearer token.
                    case DomainType.Dailymotion:

                        // Set base api uri.
                        BaseAddress = new Uri(DailyMotionBaseUri);

                        // Set Authorization header value "Bearer {token}".
                        DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                        break;

                    default:
                        break;

                }
                #endregion
            }

            // Set header "Accept" with value application/json.
            DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }
        #endregion
    }
}
