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
        private SubscribeModel _subscribeModel;
        private SubscribeModel Subscriptions
        {
            get => _subscribeModel;
            set => _subscribeModel = value;
        }
        private string _userId;

        public TwitchController(TokenService tokenService)
        {
            _twitchService = new(tokenService);
            _mapper = new TwitchMapper();
        }

        public void CreateSubscriptionList()
        {
            Subscriptions = new()
            {
                DataLength = default,
                PaginationModel = new(),
                SubscribeDataList = new(),
            };
        }

        public async Task<IEnumerable<SubscribeDatumModel>> UserSubscribe(int pageIndex, int pageSize)
        {
            while (pageSize * pageIndex >= Subscriptions.DataLength)
            {
                if (pageSize * (pageIndex - 1) < Subscriptions.DataLength)
                {
                    return GetSubDataFromSubscription(pageIndex, pageSize);
                }
                if (string.IsNullOrEmpty(_userId))
                {
                    TwitchHelixUserModel userModel = await _twitchService.GetUsersAsync();
                    _userId = _mapper.GetUserIdFromTwitchUsers(userModel);
                }
                TwitchHelixFollowsModel? followsModel =
                    await _twitchService.GetUserSubscribe(_userId, pageSize, Subscriptions.DataLength);

                if (followsModel is null)
                {
                    return GetSubDataFromSubscription(pageIndex, pageSize);
                }
                Subscriptions.DataLength += followsModel.Total;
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
                        await _twitchService.GetChannelByUserId(followingIds);

                    // 일시 정지된 채널을 확인하기 위해 stream 정보 요청.
                    TwitchHelixStreamsModel? streamsModel =
                        await _twitchService.GetChannelByStreams(followingIds);

                    foreach (TwitchHelixDataStreamsModel stream in streamsModel!.Data)
                    {
                        userModel.Data.Where(item => item.Id == stream.UserId)
                            .Select(item => true).ToList();
                    }
                    foreach (var item in userModel.Data)
                    {
                        SubscribeDatumModel channel = new();
                        channel = _mapper.MappingChannelDatum(item);
                        Subscriptions.DataLength++;
                        Subscriptions.SubscribeDataList.Add(channel);
                    }
                    followingIds = null;
                    userModel = null;
                }

                if (followsModel.Pagination is null)
                {
                    return GetSubDataFromSubscription(pageIndex, pageSize);
                }
                Subscriptions.PaginationModel.Cursor = _mapper.GetCursorFromPaging(followsModel.Pagination);
            }
            return GetSubDataFromSubscription(pageIndex, pageSize);
        }

        public async Task<ChannelInfoModel> GetChannelInfoAsync(string loginId)
        {
            loginId = loginId.Replace(@"https://twitch.tv/", string.Empty);
            loginId = loginId.Replace(@"https://www.twitch.tv/", string.Empty);
            return await _twitchService.GetChannelByLoginId(loginId);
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
            => Subscriptions.SubscribeDataList.GetRange(
                (pageIndex - 1) * pageSize,
                Subscriptions.DataLength - pageSize > (pageIndex - 1) * pageSize
                    ? pageSize : Subscriptions.DataLength % pageSize);
    }
}
