using Newtonsoft.Json;

namespace rallaLio.Models
{
    public partial class FavoriteModel
    {
        /// <summary>
        /// The folder that holds this favourite, if any
        /// </summary>
        [JsonIgnore]
        public FavoriteModel Parent { get; set; }

        /// <summary>
        /// The id of the video or playlist in its URL
        /// </summary>
        [JsonProperty("videoId")]
        public string VideoUrlId { get; set; }

        /// <summary>
        /// The id of the playlist this favourite folder was imported from
        /// </summary>
        [JsonProperty("playlistId")]
        public string PlaylistId { get; set; }
    }
}
