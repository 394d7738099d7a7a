/*
 * Builds the signed-in user's followed-channel list from Twitch Helix, one page at a time, and
 * keeps it in a cache that grows in memory. CreateSubscriptionList must run before UserSubscribe,
 * because Subscriptions stays null until then. Each fetch gets the user id once, then follow
 * entries at the current cursor, then channel info and stream info for those ids. Every channel is
 * mapped, marked live if it has a stream, and appended to the list. Pages are then sliced out of
 * that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Authenticate.Interfaces;
using Authenticate.Mappers;
using Authenticate.Models;
using Authenticate.Services;
using Newtonsoft.Json;
using Microsoft.UI.Xaml.Controls;
using System;
using Newtonsoft.Json.Linq;

namespace Authenticate.Controllers
{
    public class TwitchController : IController
    {
        private readonly TwitchService _twitchService;
        private readonly TwitchMapper _mapper;
        /// <summary>
        /// Holds the cached channels, the count in Current_Index and the Helix cursor for the next
        /// fetch. All UserSubscribe calls share it.
        /// </summary>
        private SubscribeModel _subscribeModel;
        private SubscribeModel Subscriptions
        {
            get => _subscribeModel;
            set => _subscribeModel = value;
        }
        /// <summary>
        /// Filled on the first fetch and reused after that, so UserInfoApp runs only once per
        /// controller.
        /// </summary>
        private string _userId;

        public TwitchController(TokenService tokenService)
        {
            _twitchService = new(tokenService);
            _mapper = new TwitchMapper();
        }

        /// <summary>
        /// Calling this again throws away every cached channel and the cursor, so paging starts
        /// over.
        /// </summary>
        public void CreateSubscriptionList()
        {
            Subscriptions = new()
            {
                Current_Index = default,
                List = new(),
            };
        }

        /// <summary>
        /// Pages are 1-based. For example, with pageSize 10 and pageIndex 2, the loop keeps
        /// fetching until Current_Index passes 10, then returns items 10 to 19 from the cache.
        /// </summary>
        public async Task<IEnumerable<SubscribeDatumModel>> UserSubscribe(int pageIndex, int pageSize)
        {
            while (pageSize * pageIndex >= Subscriptions.Current_Index)
            {
                // the page is loaded, or the last page was
                if (pageSize * (pageIndex - 1) < Subscriptions.Current_Index
                    || (Subscriptions.Current_Index > 0 && Subscriptions.Cursor is null))
                {
                    return GetSubDataFromSubscription(pageIndex, pageSize);
                }
                if (string.IsNullOrEmpty(_userId))
                {
                    TwitchHelixUserModel userModel = await _twitchService.UserInfoApp();
                    _userId = _mapper.UserIdApp(userModel);
                }
                TwitchHelixFollowsModel? followsModel =
                    await _twitchService.ChannelsFollowed(_userId, pageSize, Subscriptions.Cursor);

                // If the follows request fails, the caller gets whatever is already cached, which
                // may be empty.
                if (followsModel is null)
                {
                    return GetSubDataFromSubscription(pageIndex, pageSize);
                }
                // Joins the ids with commas, for example "12,34,", and then drops the trailing
                // comma.
                string followingIds = string.Empty;
                TwitchHelixFollowsDataModel[] data = followsModel.Data;
                for (int i = 0; i < data.Length; i++)
                {
                    TwitchHelixFollowsDataModel item = data[i];
                    followingIds += $"{item.ToId},";
                }
                // string 끝 "," 1자 제거
                if (followingIds.Length > 0)
                {
                    followingIds = followingIds.Remove(followingIds.Length - 1);
                }
                if (!string.IsNullOrEmpty(followingIds))
                {
                    TwitchHelixUserModel userModel =
                        await _twitchService.ChannelInfo(followingIds);

                    // 일시 정지된 채널을 확인하기 위해 stream 정보 요청.
                    TwitchHelixStreamsModel? streamsModel =
                        await _twitchService.StreamInfo(followingIds);

                    // Marks each channel whose Id matches a returned stream's UserId as live.
                    foreach (TwitchHelixDataStreamsModel stream in streamsModel?.Data ?? [])
                    {
                        userModel?.Data?.Where(item => item.Id == stream.UserId)
                            .ToList().ForEach(item => item.Live = true);
                    }
                    foreach (var item in userModel?.Data ?? [])
                    {
                        SubscribeDatumModel channel = _mapper.UserSubscribe(item);
                        // Current_Index counts the mapped channel entries, not the raw follow
                        // entries.
                        Subscriptions.Current_Index++;
                        Subscriptions.List.Add(channel);
                    }
                    followingIds = null;
                    userModel = null;
                }

                // A missing cursor means this was the last page. Clearing the cursor lets later
                // calls stop at the check above without fetching again.
                if (followsModel.Pagination?.Cursor is null)
                {
                    Subscriptions.Cursor = null;
                    return GetSubDataFromSubscription(pageIndex, pageSize);
                }
                Subscriptions.Cursor = _mapper.GetCursorFromPaging(followsModel.Pagination);
            }
            return GetSubDataFromSubscription(pageIndex, pageSize);
        }

        public async Task<ChannelInfoModel> GetChannelInfoAsync(string loginId)
        {
            loginId = loginId.Replace(@"https://twitch.tv/", string.Empty);
            loginId = loginId.Replace(@"https://www.twitch.tv/", string.Empty);
            return await _twitchService.ChannelInfoResponse(loginId);
        }

        public async Task<string> FollowChannel(string channelId)
        {
            return null;
        }

        public async Task<bool> UnFollowChannel(SubscribeDatumModel channel)
        {
            return false;
        }
        public async Task<bool> UnFollowChannel(string channelId)
        {
            return false;
        }
        public async Task<bool> PostRateVideo(string videoId, string ratingTag, bool isChecked)
        {
            return false;
        }
        // Subscriptions 에서 정보 얻는 부분만 반환.
        private IEnumerable<SubscribeDatumModel> GetSubDataFromSubscription(int pageIndex, int pageSize)
            => Subscriptions.List.Skip((pageIndex - 1) * pageSize).Take(pageSize);

        public bool UserAuthenticated() => _twitchService.UserAuthenticated();
    }
}
