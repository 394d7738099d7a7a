/*
 * Wraps Dailymotion web API calls for the signed-in user's following list, a channel's details,
 * and follow or unfollow actions, sending requests through the GetAsync, NormalPostAsync and
 * DeleteAsync helpers inherited from ServiceBase. Each URL is built with String.Format from a
 * template on HttpClientWrapper.DailyMotionBaseUri, with field lists joined by already-encoded
 * commas (%2C). Authenticated calls pass the Dailymotion entry of the shared TokenService's
 * ChannelToken, while public lookups pass null. The follow methods first check that ChannelToken
 * holds a Dailymotion entry, and they turn both a missing entry and any exception into the same
 * false or null result.
 */
using Authenticate.Enums;
using Authenticate.Models;
using Authenticate.RequestHandlers;
using Authenticate.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ApiHelperExample
{
    internal class DailymotionService : ServiceBase
    {
        /// <summary>
        /// Shared token source, used both for the connection check and for the per-domain tokens
        /// sent with authenticated requests.
        /// </summary>
        private readonly TokenService _tokenService;

        /// <summary>
        /// Inserted as the {0} fields value of ApiFollowingList.
        /// </summary>
        private string ApiFollowingFields = "id%2Cscreenname%2Cusername%2Cavatar_80_url%2Cviews_total";
        /// <summary>
        /// Placeholders are fields, page and limit, and results come back sorted alphabetically.
        /// </summary>
        private string ApiFollowingList = HttpClientWrapper.DailyMotionBaseUri + "me/following?fields={0}&page={1}&limit={2}&sort=alpha";
        private string ApiAvatarUrl = HttpClientWrapper.DailyMotionBaseUri + "user/{0}?fields=avatar_480_url%2Cusername%2Cscreenname%2Cstatus";
        private string ApiUsernameUrl = HttpClientWrapper.DailyMotionBaseUri + "user/{0}?fields=id%2Cusername%2Cdescription%2Cfollowers_total%2Cviews_total";
        /// <summary>
        /// {0} is the channel owner, and the same URL serves the POST in Follow and the DELETE in
        /// UnfollowAsync.
        /// </summary>
        private string ApiFollowUrl = HttpClientWrapper.DailyMotionBaseUri + "user/me/subscription?owner={0}&fields=id%2Cscreenname%2Cviews_total";
        private string ApiIsFollowingChannelUrl = HttpClientWrapper.DailyMotionBaseUri + "user/{0}/subscriptions?fields=username%2Cavatar_80_url&sort=alpha";
        private string ApiProfileUrl = HttpClientWrapper.DailyMotionBaseUri + "user/me?fields=id%2Cusername%2Cscreenname%2Cavatar_480_url";
        /// <summary>
        /// {0} is the signed-in user's id from the profile call, and {1} is the channel name.
        /// </summary>
        private string ApiIsFollowingUrl = HttpClientWrapper.DailyMotionBaseUri + "user/{0}/subscription/following?owner={1}&fields=owner";
        private string ApiChannelInfoUrl = HttpClientWrapper.DailyMotionBaseUri + "user/{0}/subscriptions?fields=username%2Cavatar_80_url&sort=alpha";

        public DailymotionService(TokenService ts)
        {
            _tokenService = ts;
        }

        /// <summary>
        /// Relies only on the token service's own check, without reading ChannelToken here.
        /// </summary>
        public bool IsConnected()
        {
            return _tokenService.IsTokenChannelAvaiable(DomainType.Dailymotion);
        }


        /// <summary>
        /// Retrieves the user's following list with specified fields and pagination.
        /// </summary>
        /// <param name="page">The page number to retrieve.</param>
        /// <param name="limit">The maximum number of items per page (at least 1).</param>
        public async Task<DailymotionUserFollowingListModel> FollowingList(int page, ulong limit)
        {
            // Limit is clamped to at least 1, so page 2 with limit 0 requests page=2&limit=1.
            limit = Math.Max(limit, 1UL);

            var url = String.Format(ApiFollowingList, ApiFollowingFields, page, limit);

            // No check that ChannelToken holds a Dailymotion entry is made here, unlike the follow
            // methods.
            return await GetAsync<DailymotionUserFollowingListModel>(url, DomainType.Dailymotion, _tokenService.ChannelToken[DomainType.Dailymotion]);
        }

        /// <summary>
        /// Retrieves channel information for the specified owner ID.
        /// </summary>
        /// <param name="ownerId">The ID of the channel owner.</param>
        public async Task<ChannelInfoModel> ChannelInfos(string ownerId)
        {
            // These defaults are what callers get if the first lookup fails, with ownerId used as
            // both the name and the video id.
            ChannelInfoModel channel = new ChannelInfoModel
            {
                Name = ownerId,
                VideoId = ownerId,
                IsAvailable = true,
                IsLive = false,
                IsVerified = false
            };

            try
            {
                string url;
                // Public lookup sent without a token, and a null result returns the defaults.
                DailymotionVideoInfoDatum avatardata = await GetAsync<DailymotionVideoInfoDatum>(String.Format(ApiAvatarUrl, ownerId), DomainType.Dailymotion, null);

                if (avatardata == null)
                    return channel;

                channel.Thumbnail = avatardata.Avatar480Url;
                channel.Name = avatardata.Username;
                channel.ScreenName = avatardata.Screenname;
                // Marked verified only when the status is exactly "verified".
                channel.IsVerified = avatardata.Status == "verified";

                // Looked up by the username from the first response, not by ownerId.
                DailymotionChannelInfoDatum usernamedata = await GetAsync<DailymotionChannelInfoDatum>(String.Format(ApiUsernameUrl, channel.Name), DomainType.Dailymotion, null);
                if (usernamedata == null)
                    return channel;

                channel.Name = usernamedata.Username;
                channel.Description = usernamedata.Description;
                channel.FollowsCount = usernamedata.FollowersTotal;
                channel.ChannelViewCount = usernamedata.ViewsTotal;
                // ChannelUrl is built from the subscriptions template formatted with the returned
                // user id.
                channel.ChannelUrl = String.Format(ApiChannelInfoUrl, usernamedata.Id);

                // If the domain dosen't exist the user is not connected to dailymotion
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.Dailymotion) ?? false))
                    return channel;

                // Set before the authenticated calls, so it stays true even if a later step fails
                // and the partial channel is returned.
                channel.TokenAvailable = true;

                DailymotionChannelInfoDatum profiledata = await GetAsync<DailymotionChannelInfoDatum>(ApiProfileUrl, DomainType.Dailymotion, _tokenService.ChannelToken[DomainType.Dailymotion]);
                if (profiledata == null)
                    return channel;

                // Pairs the signed-in user's id with the channel name to ask whether that user
                // follows the channel.
                url = String.Format(ApiIsFollowingUrl, profiledata.Id, channel.Name);

                DailymotionUserFollowing isFollowingdata = await GetAsync<DailymotionUserFollowing>(url, DomainType.Dailymotion, _tokenService.ChannelToken[DomainType.Dailymotion]);
                if (isFollowingdata == null)
                    return channel;

                var existingChannel = isFollowingdata?.List.FirstOrDefault();
                // Any item in the returned list counts as subscribed.
                channel.HasSubscribed = existingChannel != null;

                // IsLiked reflects whether the subscriptions list fetched for ownerId has any
                // entry.
                DailymotionRateVideo isRatingdata = await GetAsync<DailymotionRateVideo>(String.Format(ApiIsFollowingChannelUrl, ownerId), DomainType.Dailymotion, _tokenService.ChannelToken[DomainType.Dailymotion]);
                if (isRatingdata == null)
                    return channel;

                var existingRating = isRatingdata?.List.FirstOrDefault();
                channel.IsLiked = existingRating != null;
            }
            catch (Exception)
            {
            }

            // Reached after success or after an exception, returning whatever fields were filled
            // so far.
            return channel;
        }

        /// <summary>
        /// Follows or unfollows the channel.
        /// </summary>
        /// <param name="followingUrl">The url of the channel/user to apply the operation. It is the 'owner' in the dailymotion API</param>
        /// <param name="ratingTag">The tag of the rating button: only the like tag follows</param>
        /// <param name="follow">Whether the channel should be followed.</param>
        public async Task<bool> ApplyFollow(string followingUrl, string ratingTag, bool follow)
        {
            try
            {
                // If the domain dosen't exist the user is not connected to dailymotion
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.Dailymotion) ?? false))
                    return false;

                // The target is the subscriptions URL for followingUrl.
                var url = String.Format(ApiIsFollowingChannelUrl, followingUrl);

                // Only this exact tag with follow set to true posts, and every other combination
                // deletes, so ("Tag17450", false) issues a DELETE.
                if (ratingTag == "Tag17450" && follow)
                    return await NormalPostAsync(url, DomainType.Dailymotion, _tokenService.ChannelToken[DomainType.Dailymotion]);

                return await DeleteAsync(url, DomainType.Dailymotion, _tokenService.ChannelToken[DomainType.Dailymotion]);
            }
            catch (Exception)
            {
            }

            return false;
        }

        public async Task<string> Follow(string followingUrl)
        {
            // A null or empty owner returns null before the token check or any request.
            if(String.IsNullOrEmpty(followingUrl)){ return null; }

            try
            {
                // If the domain dosen't exist the user is not connected to dailymotion
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.Dailymotion) ?? false))
                    return null;

                string url = String.Format(ApiFollowUrl, followingUrl);

                if (!await NormalPostAsync(url, DomainType.Dailymotion, _tokenService.ChannelToken[DomainType.Dailymotion]))
                    return null;

                // The literal "Subscribed" signals success, while null covers a missing token, a
                // failed POST or an exception.
                return "Subscribed";
            }
            catch (Exception)
            {
            }

            return null;
        }

        public async Task<bool> UnfollowAsync(string followingUrl)
        {
            try
            {
                // If the domain dosen't exist the user is not connected to dailymotion
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.Dailymotion) ?? false))
                    return false;

                var url = String.Format(ApiFollowUrl, followingUrl);
                // A failed DELETE returns false, and success returns true below.
                if (!await DeleteAsync(url, DomainType.Dailymotion, _tokenService.ChannelToken[DomainType.Dailymotion]))
                    return false;

                return true;
            }
            catch (Exception)
            {
                // Any exception is reported as a failed unfollow.
                return false;
            }
        }
    }
}
