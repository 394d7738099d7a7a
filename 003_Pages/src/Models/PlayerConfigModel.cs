using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace rallaLio.Models
{
    /// <summary>
    /// The configuration a Vimeo player page holds: the files of its streams
    /// </summary>
    public class PlayerConfigModel
    {
        [JsonProperty("request")]
        public PlayerRequestModel Request { get; set; }
    }

    public class PlayerRequestModel
    {
        [JsonProperty("files")]
        public PlayerFilesModel Files { get; set; }
    }

    public class PlayerFilesModel
    {
        [JsonProperty("progressive")]
        public List<StreamEntryModel> Progressive { get; set; } = new();

        [JsonProperty("audio")]
        public List<StreamEntryModel> Audio { get; set; } = new();
    }

    /// <summary>
    /// One stream file: its address
    /// </summary>
    public class StreamEntryModel
    {
        [JsonProperty("url")]
        public Uri Url { get; set; }
    }
}
