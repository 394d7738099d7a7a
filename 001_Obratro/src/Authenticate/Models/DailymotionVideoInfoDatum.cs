/*
 * Receives one video record through Newtonsoft.Json, with each attribute naming the JSON key that
 * fills the property.
 */
using Newtonsoft.Json;

namespace Authenticate.Models
{
    public class DailymotionVideoInfoDatum
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("owner")]
        public string Owner { get; set; }

        /// <summary>
        /// Duration is kept as text, so any arithmetic on it needs parsing by the caller.
        /// </summary>
        [JsonProperty("duration")]
        public string Duration { get; set; }

        [JsonProperty("avatar_480_url")]
        public string Avatar480Url { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("screenname")]
        public string Screenname { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
