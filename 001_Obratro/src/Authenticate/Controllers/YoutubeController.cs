/*
 * Serves a user's YouTube subscriptions in pages, loads comment threads with their replies, and
 * passes follow, unfollow, rating and comment send or delete requests to a YouTubeManager.
 * Subscriptions are fetched from the API at most one page per call and cached in a SubscribeModel,
 * so CreateSubscriptionList must run before UserSubscribe. Comment paging keeps its state in the
 * YoutubeCommentModel the caller passes in, whose page token and counters carry over between
 * calls. The user's channel id is looked up once and reused when mapping every comment and reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Net.Http;
using Microsoft.UI.Input;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;
using Authenticate.Models;
using Authenticate.Services;
using Authenticate.Enums;
using Authenticate.Mappers;
using Authenticate.Interfaces;

namespace Authenticate.Controllers
{
    public class YoutubeController : IController
    {
        readonly Obratro.YouTubeManager _Youtube;
        readonly YoutubeMapper _YoutubeMapper;
        SubscribeModel Subscriptions { get; set; }
        /// <summary>
        /// Cached after the first lookup; while it is null or empty, each call to
        /// GetUserChannelIdAsync asks the API again.
        /// </summary>
        string _UserChannelId;
        
        public YoutubeController(TokenService tokenService)
        {
            _Youtube = new Obratro.YouTubeManager(tokenService);
            _YoutubeMapper = new YoutubeMapper();
        }

        public void CreateSubscriptionList()
        {
            // UserSubscribe reads Subscriptions without a null check, so this must run first.
            Subscriptions = new SubscribeModel();
        }

        #region PRIVATES
        async Task<string> GetUserChannelIdAsync()
        {
            if (string.IsNullOrEmpty(_UserChannelId))
                _UserChannelId = await _Youtube.GetChannelId();

            return _UserChannelId;
        }
        /// <summary>
        /// pageIndex counts from 1: page 3 with size 10 skips 20 items and takes up to 10, and
        /// returns fewer when the cache is shorter.
        /// </summary>
        IEnumerable<SubscribeDatumModel> GetItemsFromIndex(int pageIndex, int pageSize)
        {
            return Subscriptions.List.Skip((pageIndex - 1) * pageSize).Take(pageSize);
        }
        #endregion
        
        public bool UserAuthenticated() => _Youtube.IsApiReady();
          
        
        public async Task<IEnumerable<SubscribeDatumModel>> UserSubscribe(int pageIndex, int pageSize)
        {
            // Once the loaded count reaches the API's reported total, pages come only from the
            // cache.
            if (Subscriptions.Current_Index > 0 && Subscriptions.Current_Index >= Subscriptions.Total)
                return GetItemsFromIndex(pageIndex, pageSize);

            // With 25 items cached, page 2 of size 10 needs 20 and is served from the cache, while
            // page 3 needs 30 and triggers a fetch.
            if (Subscriptions.List.Count >= pageIndex * pageSize)
                return GetItemsFromIndex(pageIndex, pageSize);

            // Only one API page is fetched here, so the returned page can still be short. It
            // resumes from the stored cursor.
            var subs = await _Youtube.YoutubeFollowers("", Subscriptions.Cursor);

            // A null response leaves the cursor and counters unchanged and returns whatever is
            // cached.
            if (subs == null)
                return GetItemsFromIndex(pageIndex, pageSize);

            Subscriptions.Cursor = subs.NextPageToken;
            Subscriptions.Total = subs.PageInfo.TotalResults ?? 0;

            foreach (var sub in subs.Items)
            {
                var channelId = sub.Snippet.ResourceId.ChannelId;
                // Each subscription costs one extra API call to find that channel's latest video.
                var scopeId = await _Youtube.GetLatestVideoId(channelId);

                Subscriptions.List.Add(_YoutubeMapper.UserSubscribe(sub, channelId, scopeId));
            }

            // Advances by the page size the API reports, not by the number of items added.
            Subscriptions.Current_Index += subs.PageInfo.ResultsPerPage ?? 0;

            return GetItemsFromIndex(pageIndex, pageSize);
        }

        public async Task<ChannelInfoModel> GetChannelInfoAsync(string videoId) => await _Youtube.GetChannelInfo(videoId);

        public async Task<string> FollowChannel(string channelId) => await _Youtube.Subscribe(channelId);
            
        /// <summary>
        /// A null channel is treated as success without calling the API.
        /// </summary>
        public async Task<bool> UnFollowChannel(SubscribeDatumModel channel)
        {
            if (channel != null)
            {
                return await _Youtube.Unsubscribe(channel.SubscribeId);
            }

            return true; 
        }

        public async Task<bool> UnFollowChannel(string subscribeId)
        {
            if (subscribeId != null)
            {
                return await _Youtube.Unsubscribe(subscribeId);
            }

            return true;
        }

        public async Task<bool> PostRateVideo(string videoId, string ratingTag, bool isChecked) => await _Youtube.UpdateCommentRating(videoId, ratingTag, isChecked);


        public async Task<YoutubeChannelResourceModel> UserInfo(string UserId, bool CheckIsLive, bool UserName = false)
        {
            return null;
        }

        public async Task<YoutubeCommentModel> CommentByVideoId(YoutubeCommentModel commentList, bool orderByTime = false)
        {
            // A change of sort order clears the page token and total, so the next request starts
            // at the first page in the new order.
            if (commentList.OrderByTime != orderByTime)
            {
                commentList.OrderByTime = orderByTime;
                commentList.PageToken = string.Empty;
                commentList.ItemTotal = 0;
            }

            var commentThreadListResponse = await _Youtube.CommentList(commentList, orderByTime);

            if (commentThreadListResponse == null)
                return commentList;

            commentList.PageToken = commentThreadListResponse.NextPageToken;

            var pageInfo = commentThreadListResponse.PageInfo;
            // ItemTotal grows by the reported page size, not by the number of threads received.
            commentList.ItemTotal += (ulong) (pageInfo.ResultsPerPage ?? 0);

            // Index of the next appended thread. With 5 items already present, the first new
            // thread and its replies get index 5.
            var total = commentList.Items.Count;

            foreach (var commentThread in commentThreadListResponse.Items)
            {
                var scopeId = await GetUserChannelIdAsync() ?? string.Empty;
                var repliesComments = commentThread.Replies != null ? await CommentRepliesByIdAsync(commentThread.Replies, total) : null;
                var commentId = commentThread.Id;

                commentList.Items.Add(_YoutubeMapper.Comments(commentId, commentThread, scopeId, repliesComments, total));
                total += 1;
            }

            return commentList;
        }

        /// <summary>
        /// Every reply carries its parent thread's index and its own position within that thread.
        /// </summary>
        async Task<ObservableCollection<YoutubeCommentRepliesModel>> CommentRepliesByIdAsync(CommentThreadReplies commentReplies, int commentIndex)
        {
            ObservableCollection<YoutubeCommentRepliesModel> repliesComments = new();
            var replyIndex = 0;

            // Replies are mapped in reverse of the API order, so replyIndex 0 is the last comment
            // in the returned list.
            foreach (var current in Enumerable.Reverse(commentReplies.Comments))
            {
                var scopeRepliesId = await GetUserChannelIdAsync() ?? string.Empty;

                repliesComments.Add(_YoutubeMapper.CommentReplies(current, scopeRepliesId, commentIndex, replyIndex));
                replyIndex += 1;
            }

            return repliesComments;
        }

        /// <summary>
        /// For None, identifyId is the target of a new top-level comment; for Reply, the comment
        /// being answered; for Edit, the comment being changed. Any other SendType returns null.
        /// </summary>
        public async Task<CommentThread> SendComment(string identifyId, string commentText, SendType typeSend, string? replieUser = null)
        {
            switch (typeSend)
            {
                default:
                    return null;

                case SendType.None:
                    return (await _Youtube.AddComment(commentText, identifyId));

                case SendType.Reply:
                    return (await _Youtube.ReplyToComment(identifyId, commentText, replieUser));
                
                case SendType.Edit:
                    return (await _Youtube.UpdateComment(identifyId, commentText));
            }
        }

        public async Task<bool> DeleteComment(string commentId) => await _Youtube.DeleteComment(commentId);
    }
}
