/*
 * Holds one JSON entry's screenname and id, both read as strings.
 */
using Newtonsoft.Json;

namespace Authenticate.Models
{
    public class DailymotionUserFollowingDatum
    {
        [JsonProperty("screenname")]
        public string Screenname { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
