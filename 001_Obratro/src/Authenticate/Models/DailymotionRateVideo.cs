/*
 * Maps a JSON object whose "list" array holds entries with id, title, channel and owner strings,
 * read by Newtonsoft.Json through the named keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Authenticate.Models
{
    public class DailymotionRateVideo
    {
        /// <summary>
        /// No default array is assigned, so this is null when the JSON has no "list" key.
        /// </summary>
        [JsonProperty("list")]
        public DailymotionRateVideoDatum[] List { get; set; }
    }

    public class DailymotionRateVideoDatum
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("channel")]
        public string Channel { get; set; }

        [JsonProperty("owner")]
        public string Owner { get; set; }
    }
}
