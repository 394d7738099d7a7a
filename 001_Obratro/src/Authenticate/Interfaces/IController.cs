/*
 * Declares the operations a controller offers over a user's channel subscriptions: paged
 * subscription listing, channel lookup by video id, following, unfollowing, video rating and an
 * authentication check.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Authenticate.Models;

namespace Authenticate.Interfaces;

public interface IController
{
    void CreateSubscriptionList();
    Task<IEnumerable<SubscribeDatumModel>> UserSubscribe(int pageIndex, int pageSize);
    Task<ChannelInfoModel> GetChannelInfoAsync(string videoId);
    Task<string> FollowChannel(string channelId);
    Task<bool> UnFollowChannel(SubscribeDatumModel channel);
    /// <summary>
    /// Overload taking only a channel id, for callers that hold no SubscribeDatumModel for the
    /// channel.
    /// </summary>
    Task<bool> UnFollowChannel(string channelId);
    Task<bool> PostRateVideo(string videoId, string ratingTag, bool isChecked);
    bool UserAuthenticated();
}
