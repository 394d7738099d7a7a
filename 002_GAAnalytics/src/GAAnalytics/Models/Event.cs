/*
 * One analytics event, whose parameter object is serialized under the JSON key params.
 */
using Newtonsoft.Json;

namespace GAAnalytics.Models
{
    public class Event
    {
        public string name { get; set; }

        [JsonProperty("params")]
        public object params_ { get; set; }
    }
}
