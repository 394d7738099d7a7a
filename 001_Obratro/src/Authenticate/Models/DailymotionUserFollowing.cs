/*
 * Deserialization target whose "list" JSON array fills an array of DailymotionUserFollowingDatum;
 * a missing key leaves List null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Authenticate.Models
{
    public class DailymotionUserFollowing
    {
        [JsonProperty("list")]
        public DailymotionUserFollowingDatum[] List { get; set; }
    }
}
