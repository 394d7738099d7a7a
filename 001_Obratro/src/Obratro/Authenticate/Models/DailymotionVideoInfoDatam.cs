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

        [JsonProperty("duration")]
        public string Duration { get; set; }
    }
}
