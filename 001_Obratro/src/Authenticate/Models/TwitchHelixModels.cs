using Newtonsoft.Json;
using System;

namespace Authenticate.Models
{
    /// <summary>
    /// Twitch Helix user lookup; one response can hold several users.
    /// </summary>
    public class TwitchHelixUserModel
    {
        [JsonProperty("data")]
        public TwitchHelixUserDatumModel[] Data { get; set; }
    }

    public class TwitchHelixFollowsModel
    {
        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("data")]
        public TwitchHelixFollowsDataModel[] Data { get; set; }

        [JsonProperty("pagination")]
        public TwitchHelixPaginationModel Pagination { get; set; }
    }

    /// <summary>
    /// ToId is read from broadcaster_id, the followed channel's user id.
    /// </summary>
    public class TwitchHelixFollowsDataModel
    {
        [JsonProperty("broadcaster_id")]
        public string ToId { get; set; }
    }

    /// <summary>
    /// TwitchController treats a missing pagination object or a null cursor as the last page.
    /// </summary>
    public class TwitchHelixPaginationModel
    {
        [JsonProperty("cursor")]
        public string Cursor { get; set; }
    }

    public class TwitchHelixStreamsModel
    {
        [JsonProperty("data")]
        public TwitchHelixDataStreamsModel[] Data { get; set; }
    }

    public class TwitchHelixDataStreamsModel
    {
        [JsonProperty("user_id")]
        public string UserId { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Read as a number, so a game_id value that is not numeric fails deserialization.
        /// </summary>
        [JsonProperty("game_id")]
        public long GameId { get; set; }

        [JsonProperty("started_at")]
        public DateTime? StartedAt { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
