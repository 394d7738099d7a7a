using rallaLio.Models.YouTube;

namespace rallaLio.Models.Abstract.YouTube
{
    /// <summary>
    /// A channel whose follow status is shown
    /// </summary>
    public interface IChannel
    {
        YouTubeFollowStatus FollowStatus { get; }
    }
}
