/*
 * Receives one channel record through Newtonsoft.Json. Each JsonProperty attribute maps a JSON key
 * onto a property, and keys absent from the JSON leave the property null or 0.
 */
using Newtonsoft.Json;

namespace Authenticate.Models
{
    public class DailymotionChannelInfoDatum
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("screenname")]
        public string Screenname { get; set; }

        [JsonProperty("avatar_80_url")]
        public string Avatar80_Url { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("followers_total")]
        public ulong FollowersTotal { get; set; }

        [JsonProperty("views_total")]
        public ulong ViewsTotal { get; set; }
    }
}
