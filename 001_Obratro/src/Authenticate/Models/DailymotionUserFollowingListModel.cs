/*
 * Deserializes one page of a paged JSON list. Page, Limit, Total and HasMore describe the paging,
 * and List holds the entries as DailymotionUserFollowingList objects defined below.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Authenticate.Models
{
    public class DailymotionUserFollowingListModel
    {
        [JsonProperty("page")]
        public ulong Page { get; set; }

        [JsonProperty("limit")]
        public ulong Limit { get; set; }

        [JsonProperty("explicit")]
        public bool Explicit { get; set; }

        /// <summary>
        /// Total is a signed long while Page and Limit are ulong, so a negative JSON value is
        /// accepted here but not there.
        /// </summary>
        [JsonProperty("total")]
        public long Total { get; set; }

        [JsonProperty("has_more")]
        public bool HasMore { get; set; }

        [JsonProperty("list")]
        public DailymotionUserFollowingList[] List { get; set; }
    }

    /// <summary>
    /// One listed entry; each property is filled from the JSON key named in its attribute.
    /// </summary>
    public class DailymotionUserFollowingList
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("screenname")]
        public string Screenname { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("avatar_80_url")]
        public string Avatar80_Url { get; set; }

        [JsonProperty("followers_total")]
        public ulong FollowersTotal { get; set; }

        [JsonProperty("videos_total")]
        public ulong VideosTotal { get; set; }

        [JsonProperty("verified")]
        public bool Verified { get; set; }
    }
}
