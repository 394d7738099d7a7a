/*
 * Keeps a growing in-memory list of the user's Dailymotion channel subscriptions and hands it out
 * page by page, and passes follow, unfollow, channel-info, rating and connection checks through to
 * a DailymotionService built from the given TokenService. CreateSubscriptionList must run before
 * UserSubscribe, which reads Subscriptions without a null check. UserSubscribe fetches at most one
 * batch per call, maps each entry through DailymotionMapper, appends it to the cached list, then
 * slices the requested page from that list.
 */
using ApiHelperExample;
using Authenticate.Interfaces;
using Authenticate.Mappers;
using Authenticate.Models;
using Authenticate.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Authenticate.Models.DailymotionUserFollowingListModel;

namespace Authenticate.Controllers
{
    /// <summary>
    /// A list of user channel subscriptions.
    /// </summary>
    public class DailymotionController : IController
    {
        private readonly DailymotionService dailymotionService;
        private readonly DailymotionMapper dailymotionMapper;
        private SubscribeModel Subscriptions { get; set; }
        public DailymotionController(TokenService tokenService)
        {
            this.dailymotionService = new DailymotionService(tokenService);
            this.dailymotionMapper = new DailymotionMapper();
        }

        public void CreateSubscriptionList()
        {
            // ??= keeps any list already collected, so calling this again does not reset paging; a
            // new list starts with status code 0, "Initial".
            Subscriptions ??= new SubscribeModel()
            {
                fullHttpStatusCode = new SubscribeModel.HttpStatusCode()
                {
                    Code = 0,
                    Description = "Initial"
                }
            };
        }
        
        /// <summary>
        /// :category: users
        /// :subcat: followings
        /// </summary>
        /// <param name="pageIndex">Only 100 objects will be return per call, use this parameter to fetch other objects.(Minimum: 1)</param>
        /// <param name="pageSize">Number of objects maximum to return per page. (Minimum: 1) (Maximum: 100)</param>
        public async Task<IEnumerable<SubscribeDatumModel>> UserSubscribe(int pageIndex, int pageSize)
        {
            // Once NextPage reaches 18, no more batches are requested and only already-collected
            // channels can be returned.
            const int maximumChannelFetch = 18;
            // Example: pageIndex 2 and pageSize 10 with 10 channels collected gives 10 <= 20, so
            // service page NextPage + 1 is fetched with size 10; the page is then sliced from the
            // grown list.
            if (Subscriptions.NextPage < maximumChannelFetch)
            {
                // How far have we gotten in  the list?
                if (Subscriptions.List.Count() <= (pageSize * pageIndex))
                {
                    // Collect next batch
                    DailymotionUserFollowingListModel response = await dailymotionService.FollowingList((int)Subscriptions.NextPage + 1, (ulong)pageSize);
                    // Change results for easier access
                    foreach (var entity in response.List)
                    {
                        SubscribeDatumModel newChannelSub = dailymotionMapper.UserSubscribe(entity);
                        // Add to channel list
                        Subscriptions.List.Add(newChannelSub);
                    }

                    // NextPage counts fetched batches, while Current_Index grows by pageSize even
                    // if the response held fewer entries.
                    Subscriptions.NextPage += 1;
                    Subscriptions.Current_Index += pageSize;
                }
            }

            return this._MapResults(pageIndex, pageSize);
        }

        public async Task<ChannelInfoModel> GetChannelInfoAsync(string videoId)
        {
            return await dailymotionService.ChannelInfos(videoId);
        }

        public async Task<string> FollowChannel(string channelId)
        {
            return await dailymotionService.Follow(channelId);
        }

        /// <summary>
        /// A null channel returns false without calling the service.
        /// </summary>
        public async Task<bool> UnFollowChannel(SubscribeDatumModel? channel)
        {
            if (channel == null)
            {
                return false;
            }

            return await this.UnFollowChannel(channel.ChannelId);
        }

        public async Task<bool> UnFollowChannel(string channelId)
        {
            if (channelId == null)
            {
                return false;
            }

            return await dailymotionService.UnfollowAsync(channelId);
        }

        public async Task<bool> PostRateVideo(string videoId, string ratingTag, bool isChecked)
        {
            return await dailymotionService.ApplyFollow(videoId, ratingTag, isChecked);
        }

        /// <summary>
        /// pageIndex is 1-based: index 1 skips nothing. If too few channels are cached, Take yields
        /// a short or empty page.
        /// </summary>
        private IEnumerable<SubscribeDatumModel> _MapResults(int pageIndex, int pageSize)
        {
            // Hand out the requested page of the collected channels
            return Subscriptions.List.Skip((pageIndex - 1) * pageSize).Take(pageSize);
        }

        /// <summary>
        /// Returns the service's IsConnected result unchanged.
        /// </summary>
        public bool UserAuthenticated()
        {
            if (!dailymotionService.IsConnected())
            {
                return false;
            }
            return true;
        }
    }
}
