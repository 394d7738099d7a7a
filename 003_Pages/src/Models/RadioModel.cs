/*
 * Maps a station's JSON fields onto properties through Newtonsoft attributes. The tags travel as
 * one comma-separated string that a private property splits and joins, so ToJson writes the same
 * shape it reads.
 */
using System;
using Newtonsoft.Json;

namespace rallaLio.Models
{
    /// <summary>
    /// A station of the radio directory, or its stream link (the directory's click reply)
    /// </summary>
    public class RadioModel
    {
        [JsonProperty("name")]
        public string Title { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("favicon")]
        public string Logo { get; set; }

        [JsonProperty("homepage")]
        public string Homepage { get; set; }

        [JsonIgnore]
        public string[] Tags { get; set; }

        [JsonProperty("tags")]
        private string TagList
        {
            get => Tags == null ? null : string.Join(",", Tags);
            // Empty entries are dropped, so "rock,,jazz" gives two tags. A null string leaves Tags
            // null, and a null Tags writes null back.
            set => Tags = value?.Split(',', StringSplitOptions.RemoveEmptyEntries);
        }

        public string ToJson() => JsonConvert.SerializeObject(this);
    }
}
