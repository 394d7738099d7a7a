namespace rallaLio.Models.YouTube
{
    /// <summary>
    /// Whether the user follows a YouTube channel
    /// </summary>
    public enum YouTubeFollowStatus
    {
        NotFollowing,
        GettingFollowInfo,
        Following
    }
}
