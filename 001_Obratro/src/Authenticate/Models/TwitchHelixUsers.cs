/*
 * Maps one user record from JSON onto typed properties by snake_case keys; view_count becomes an
 * unsigned 64-bit number and live a boolean.
 */
using Newtonsoft.Json;
using System;

namespace Authenticate.Models
{
    public class TwitchHelixUserDatumModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("display_name")]
        public string DisplayName { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("broadcaster_type")]
        public string BroadcasterType { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("profile_image_url")]
        public string ProfileImageUrl { get; set; }

        [JsonProperty("offline_image_url")]
        public string OfflineImageUrl { get; set; }

        /// <summary>
        /// A negative or non-numeric view_count cannot be converted to ulong during
        /// deserialization.
        /// </summary>
        [JsonProperty("view_count")]
        public ulong ViewCount { get; set; }

        /// <summary>
        /// Keys absent from the JSON leave defaults: null strings, zero count, false.
        /// </summary>
        [JsonProperty("live")]
        public bool Live { get; set; }
    }
}
