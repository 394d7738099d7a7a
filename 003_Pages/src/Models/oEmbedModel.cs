using Newtonsoft.Json;

namespace rallaLio.Models
{
    /// <summary>
    /// The reply of an oEmbed endpoint
    /// </summary>
    public class oEmbedModel
    {
        [JsonProperty("title")]
        public string Title { get; set; }
    }
}
