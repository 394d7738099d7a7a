using System;
using Newtonsoft.Json;

namespace rallaLio.Models
{
    /// <summary>
    /// The player data that an OK.ru video page holds: its streams and poster
    /// </summary>
    public class OKModel
    {
        [JsonProperty("videos")]
        public OKVideoDatum[] Videos { get; set; }

        [JsonProperty("posterUrl")]
        public string PosterUrl { get; set; }

        [JsonProperty("poster")]
        public Uri Poster { get; set; }
    }

    /// <summary>
    /// One stream of an OK.ru video: its quality name and address
    /// </summary>
    public class OKVideoDatum
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
