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
        /// Parent is not serialized, so the links are rebuilt after reading. Nested folders link
        /// their own children when they are read.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // A plain favourite has null Children, and the loop then does nothing.
            foreach (FavoriteModel child in Children ?? new())
                child.Parent = this;
        }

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
