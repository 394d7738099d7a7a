/*
 * Stores an access token with its type, lifetime, refresh token, issue time and owning DomainType,
 * written and read by Newtonsoft.Json under the listed property names. Values are set once through
 * the constructor, and only the access token and its date can change afterwards.
 */
using Authenticate.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Authenticate.Models
{
    public class TokenModel
    {
        #region 
        [JsonProperty("DomainType")]
        public DomainType DomainType { get; private set; }

        /// <summary>
        /// AccessToken and TokenDate have public setters, unlike the other fields, so they can be
        /// replaced after construction.
        /// </summary>
        [JsonProperty("AccessToken")]
        public String AccessToken { get; set; }

        [JsonProperty("TokenType")]
        public String TokenType { get; private set; }

        [JsonProperty("ExpiresIn")]
        public Int32 ExpiresIn { get; private set; }

        [JsonProperty("RefreshToken")]
        public String RefreshToken { get; private set; }

        [JsonProperty("TokenDate")]
        public DateTime TokenDate { get; set; }

        /// <summary>
        /// The constructor does not set this, so it is null on a newly built instance; its setter
        /// is private.
        /// </summary>
        [JsonProperty("UserID")]
        public String UserID { get; private set; }
        #endregion

        #region
        public TokenModel(DomainType domain_type,
           String access_token, String token_type,
           Int32 expires_in, String refresh_token, DateTime tokenDate)
        {
            DomainType = domain_type;
            AccessToken = access_token;
            TokenType = token_type;
            ExpiresIn = expires_in;
            RefreshToken = refresh_token;
            TokenDate = tokenDate;
        }
        #endregion
    }
}
