using Authenticate.Enums;
using Authenticate.Models;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;
using Windows.Web.Syndication;

namespace Obratro
{
    internal partial class YouTubeManager
    {
        private readonly Authenticate.Services.TokenService _tokenService;
        private int _retryCount;
        private string _feedUrl = "https://www.youtube.com/feeds/videos.xml?channel_id=";
        private string _clientId = "";
        private string _clientSecret = "";
        private string _channelUrl = "https://www.youtube.com/";
        private string _userAgent = "Mozilla/5.0";
        private string _liveBroadcastNone = "none";
        private string _redirectUri = "";
        private string _scope = "";
        private string _applicationName = "";
        public YouTubeManager(Authenticate.Services.TokenService tokenService)
        {
            _tokenService = tokenService;
        }

        #region Public Functions

        /// <summary>
        /// Returns the id of the signed-in account's first channel, or null when signed out or when
        /// none is listed. Request errors are not caught.
        /// </summary>
        public async Task<string?> GetChannelId()
        {
            if (!IsApiReady()) return null;
            var channelsRequest = GetService(_tokenService.ChannelToken[DomainType.YouTube]).Channels.List("id");
            channelsRequest.Mine = true;

            var channelsResponse = await channelsRequest.ExecuteAsync();
            if (channelsResponse == null) return null;
            var channel = channelsResponse.Items.FirstOrDefault();

            if (channel == null) return null;
            return channel.Id;
        }

        #endregion


        #region Oauth2 Functions

        /// <summary>
        /// Lists the subscriptions of the signed-in user, or the subscription to a single channel.
        /// </summary>
        /// <returns></returns>
        public async Task<Google.Apis.YouTube.v3.Data.SubscriptionListResponse?> YoutubeFollowers(string subId = "", string nextPageToken = "")
        {
            _retryCount++;
            // Does not check for sign-in. Without a YouTube token the indexer throws
            // KeyNotFoundException, and request errors also reach the caller.
            var subscriptionRequest = GetService(_tokenService.ChannelToken[DomainType.YouTube]).Subscriptions.List("snippet,contentDetails");
            subscriptionRequest.Mine = true;
            // Without subId this fetches one page of up to 50 subscriptions, continued by
            // nextPageToken. With subId it asks only for the subscription to that channel.
            if (string.IsNullOrEmpty(subId))
            {
                subscriptionRequest.MaxResults = 50;
                subscriptionRequest.PageToken = nextPageToken;
            }
            else
            {
                subscriptionRequest.ForChannelId = subId;
            }

            return await subscriptionRequest.ExecuteAsync();
        }

        public async Task<string?> GetLatestVideoId(string channelId)
        {
            try
            {
                // Read the channel feed
                var feedUrl = _feedUrl + channelId;
                var client = new SyndicationClient();
                // Bypassing the cache makes each call read the current feed, so a newly started
                // stream is seen.
                client.BypassCacheOnRetrieve = true;
                client.SetRequestHeader("User-Agent", _userAgent);
                var feed = await client.RetrieveFeedAsync(new Uri(feedUrl));

                var videoIds = ReadFeedVideoIds(feed);
                // The video lookup is made without the user's token.
                var videosRequest = GetService().Videos.List("snippet");
                var videosResponse = await PrepareVideoRequest(videosRequest, videoIds, true).ExecuteAsync();

                return SelectVideoId(videosResponse);
            }
            catch (Exception)
            {
                // Any failure, in the feed or in the API call, gives null.
                return null;
            }
        }

        /// <summary>
        /// Public video and channel data need no sign-in; subscription and rating need a YouTube
        /// token. The model is returned as filled so far at the first missing result or exception.
        /// </summary>
        public async Task<ChannelInfoModel> GetChannelInfo(string videoId)
        {
            var channelInfo = new ChannelInfoModel();
            channelInfo.VideoId = videoId;
            channelInfo.CanSubscribe = true;
            channelInfo.CanRateVideo = true;
            try
            {
                var videosRequest = GetService().Videos.List("snippet,statistics");
                videosRequest.Id = videoId;
                var videosResponse = await videosRequest.ExecuteAsync();
                if (videosResponse == null) return channelInfo;
                var video = videosResponse.Items.FirstOrDefault();
                if (video == null) return channelInfo;

                channelInfo.Title = video.Snippet.Title;
                channelInfo.ChannelId = video.Snippet.ChannelId;
                // Any value other than "none" counts as live, including "upcoming".
                channelInfo.IsLive = video.Snippet?.LiveBroadcastContent != _liveBroadcastNone;
                channelInfo.ViewsCount = video.Statistics.ViewCount.GetValueOrDefault();

                var channelsRequest = GetService().Channels.List("snippet,statistics");
                channelsRequest.Id = channelInfo.ChannelId;
                var channelsResponse = await channelsRequest.ExecuteAsync();
                if (channelsResponse == null) return channelInfo;
                var channel = channelsResponse.Items.FirstOrDefault();
                if (channel == null) return channelInfo;

                channelInfo.Name = channel.Snippet.Title;
                // The channel URL is the base URL followed by the channel's custom URL.
                channelInfo.ChannelUrl = _channelUrl + channel.Snippet.CustomUrl;
                channelInfo.Thumbnail = channel.Snippet.Thumbnails?.Default__?.Url;
                channelInfo.FollowsCount = channel.Statistics.SubscriberCount.GetValueOrDefault();
                channelInfo.VideoCount = channel.Statistics.VideoCount.GetValueOrDefault();
                channelInfo.ChannelViewCount = channel.Statistics.ViewCount.GetValueOrDefault();

                // Check Authorization
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false)) return channelInfo;
                channelInfo.TokenAvailable = true;

                var subscriptionRequest = GetService(_tokenService.ChannelToken[DomainType.YouTube]).Subscriptions.List("id");
                subscriptionRequest.Mine = true;
                subscriptionRequest.ForChannelId = channelInfo.ChannelId;
                var subscriptionResponse = await subscriptionRequest.ExecuteAsync();
                if (subscriptionResponse == null) return channelInfo;
                var subscription = subscriptionResponse.Items.FirstOrDefault();
                if (subscription != null)
                {
                    channelInfo.HasSubscribed = true;
                    channelInfo.SubscribedId = subscription.Id;
                }
                else
                {
                    channelInfo.HasSubscribed = false;
                }

                var ratingResponse = await GetVideoRating(videoId);
                if (ratingResponse == null) return channelInfo;
                var rating = ratingResponse.Items.FirstOrDefault();
                if (rating != null)
                {
                    var ratingValue = rating.Rating;
                    // Only "like" and "dislike" set a flag. Any other rating clears both, and no
                    // rating item leaves them at their defaults.
                    if (ratingValue == "like")
                    {
                        channelInfo.IsLiked = true;
                    }
                    else if (ratingValue == "dislike")
                    {
                        channelInfo.IsDisliked = true;
                    }
                    else
                    {
                        channelInfo.IsLiked = false;
                        channelInfo.IsDisliked = false;
                    }
                }
            }
            catch (Exception)
            {
            }
            return channelInfo;
        }

        private async Task<VideoGetRatingResponse> GetVideoRating(string videoId)
        {
            return await GetService(_tokenService.ChannelToken[DomainType.YouTube]).Videos.GetRating(videoId).ExecuteAsync();
        }

        /// <summary>
        /// Returns the new subscription's id. It returns null for an empty channel id, when signed
        /// out, or on any error.
        /// </summary>
        public async Task<string?> Subscribe(string channelId)
        {
            if (string.IsNullOrEmpty(channelId)) return null;
            try
            {
                // Check Authorization
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false)) return null;
                var youtubeService = GetService(_tokenService.ChannelToken[DomainType.YouTube]);

                var subscription = new Subscription();
                subscription.Snippet = new SubscriptionSnippet();
                subscription.Snippet.ResourceId = new ResourceId();
                subscription.Snippet.ResourceId.ChannelId = channelId;
                // The resource kind must be set together with the channel id.
                subscription.Snippet.ResourceId.Kind = "youtube#channel";

                var subscriptionResponse = await youtubeService.Subscriptions.Insert(subscription, "snippet").ExecuteAsync();
                return subscriptionResponse.Id;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Request errors are not caught here, so a failed delete throws rather than returning
        /// false.
        /// </summary>
        public async Task<bool> Unsubscribe(string subscriptionId)
        {
            if (string.IsNullOrEmpty(subscriptionId)) return false;

            // Check Authorization
            if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false)) return false;

            await GetService(_tokenService.ChannelToken[DomainType.YouTube]).Subscriptions.Delete(subscriptionId).ExecuteAsync();
            return true;
        }

        /// <summary>
        /// Users can rate a video with like or dislike, or remove their rating.
        /// </summary>
        /// <param name="videoId"></param>
        /// <param name="rating"></param>
        /// <param name="active"></param>
        /// <returns></returns>
        public async Task<bool> UpdateCommentRating(string videoId, string rating, bool active)
        {
            try
            {
                // Check Authorization
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false)) return false;
                var youtubeService = GetService(_tokenService.ChannelToken[DomainType.YouTube]);

                // Only the two fixed rating strings map to Like or Dislike. Any other value, or
                // active set to false, sends None, which removes the user's rating.
                var ratingValue = VideosResource.RateRequest.RatingEnum.None;
                if (rating == "Tag17450")
                {
                    ratingValue = VideosResource.RateRequest.RatingEnum.Like;
                }
                else if (rating == "Tag17440")
                {
                    ratingValue = VideosResource.RateRequest.RatingEnum.Dislike;
                }
                if (!active) ratingValue = VideosResource.RateRequest.RatingEnum.None;

                await youtubeService.Videos.Rate(videoId, ratingValue).ExecuteAsync();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        #endregion

        #region Comments
        /// <summary>
        /// Retrieves the youtube comments for a video.
        /// </summary>
        /// <param name="model">The video and the page of comments to retrieve</param>
        /// <param name="latest">Defaults to false which orders the comments by relevance. 
        /// Only pass true when you want the latest comments.</param>
        /// <returns></returns>
        public async Task<Google.Apis.YouTube.v3.Data.CommentThreadListResponse> CommentList(YoutubeCommentModel model, bool latest = false)
        {
            return await YoutubeApiCall(latest, model.VideoId, model.PageToken);
        }

        /// <summary>
        /// The service has no credential, but the request carries the user's access token when
        /// signed in. 100 is the page size used per call.
        /// </summary>
        private async Task<Google.Apis.YouTube.v3.Data.CommentThreadListResponse> YoutubeApiCall(bool latest, string videoId, string page)
        {
            var commentsRequest = GetService().CommentThreads.List("id,snippet,replies");

            commentsRequest.MaxResults = 100; // Number of comments per page
            commentsRequest.VideoId = videoId;
            commentsRequest.PageToken = page;

            // When signed out, comments are fetched without a token.
            if (_tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false)
            {
                commentsRequest.AccessToken = _tokenService.ChannelToken[DomainType.YouTube].AccessToken;
            }

            if (!latest)
            {
                commentsRequest.Order = CommentThreadsResource.ListRequest.OrderEnum.Relevance;
            }
            else
            {
                commentsRequest.Order = CommentThreadsResource.ListRequest.OrderEnum.Time;
            }

            return await commentsRequest.ExecuteAsync();
        }

        /// <summary>
        /// Users can create a new top-level comment on a video
        /// </summary>
        /// <param name="commentText"></param>
        /// <param name="videoId"></param>
        /// <returns></returns>
        public async Task<Google.Apis.YouTube.v3.Data.CommentThread?> AddComment(string commentText, string videoId)
        {
            // Returns the created thread, or null when signed out or on any error.
            try
            {
                // Check Authorization
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false)) return null;
                var youtubeService = GetService(_tokenService.ChannelToken[DomainType.YouTube]);
                if (youtubeService == null) return null;

                // Create the comment snippet with the provided text
                var commentSnippet = new Google.Apis.YouTube.v3.Data.CommentSnippet();
                commentSnippet.TextOriginal = commentText;

                // Create the top-level comment object
                var comment = new Google.Apis.YouTube.v3.Data.Comment();

                // Set the comment snippet for the top-level comment
                comment.Snippet = commentSnippet;

                // Create the comment thread snippet for the video
                var commentThreadSnippet = new Google.Apis.YouTube.v3.Data.CommentThreadSnippet();
                commentThreadSnippet.VideoId = videoId;
                commentThreadSnippet.TopLevelComment = comment;
                commentThreadSnippet.CanReply = true;
                commentThreadSnippet.IsPublic = true;

                // Set the comment thread snippet for the comment thread
                var commentThread = new Google.Apis.YouTube.v3.Data.CommentThread();
                commentThread.Snippet = commentThreadSnippet;

                var commentCommand = youtubeService.CommentThreads.Insert(commentThread, "id,snippet");
                return await commentCommand.ExecuteAsync();
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Users can reply to a comment in another user's thread
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="commentText"></param>
        /// <param name="channelName"></param>
        /// <returns></returns>
        public async Task<Google.Apis.YouTube.v3.Data.CommentThread?> ReplyToComment(string parentId, string commentText, string channelName)
        {
            try
            {
                parentId = Regex.Replace(parentId, "", "");
                // Every occurrence of channelName is removed from the text. A null or empty
                // channelName throws, and the catch returns null.
                commentText = commentText.Replace(channelName, "");
                // Check Authorization
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false)) return null;
                var youtubeService = GetService(_tokenService.ChannelToken[DomainType.YouTube]);

                // Create the comment snippet with the provided text
                var commentSnippet = new Google.Apis.YouTube.v3.Data.CommentSnippet();
                commentSnippet.ParentId = parentId;
                commentSnippet.TextOriginal = commentText;

                // Create the reply comment object
                var comment = new Google.Apis.YouTube.v3.Data.Comment();
                comment.Snippet = commentSnippet;

                // Insert the reply using the YoutubeService
                var commentInsertRequest = youtubeService.Comments.Insert(comment, "snippet");
                var ytResponse = await commentInsertRequest.ExecuteAsync();

                var commentThreadSnippet = new Google.Apis.YouTube.v3.Data.CommentThreadSnippet();
                commentThreadSnippet.TopLevelComment = ytResponse; // Set the top-level comment as the reply

                var commentThread = new Google.Apis.YouTube.v3.Data.CommentThread();
                commentThread.Snippet = commentThreadSnippet;

                // Return the comment thread object as the response
                return commentThread;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Users can edit the text of a comment they own
        /// </summary>
        /// <param name="commentId"></param>
        /// <param name="commentText"></param>
        /// <returns></returns>
        public async Task<Google.Apis.YouTube.v3.Data.CommentThread?> UpdateComment(string commentId, string commentText)
        {
            try
            {
                // Check Authorization
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false)) return null;
                var youtubeService = GetService(_tokenService.ChannelToken[DomainType.YouTube]);

                var comment = new Google.Apis.YouTube.v3.Data.Comment();
                // The id picks the comment to edit, and only the text in the snippet is sent.
                comment.Id = commentId;
                var commentSnippet = new Google.Apis.YouTube.v3.Data.CommentSnippet();
                commentSnippet.TextOriginal = commentText;
                comment.Snippet = commentSnippet;

                var ytResponse = await youtubeService.Comments.Update(comment, "snippet").ExecuteAsync();

                var commentThreadSnippet = new Google.Apis.YouTube.v3.Data.CommentThreadSnippet();
                commentThreadSnippet.TopLevelComment = ytResponse;

                var commentThread = new Google.Apis.YouTube.v3.Data.CommentThread();
                commentThread.Snippet = commentThreadSnippet;
                return commentThread;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Users can delete a comment. The comment must belong to a channel they have access to otherwise they will not be able to delete it.
        /// </summary>
        /// <param name="commentId"></param>
        /// <returns></returns>
        public async Task<bool> DeleteComment(string commentId)
        {
            // Returns false when signed out or when the delete fails for any reason.
            try
            {
                // Check Authorization
                if (!(_tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false)) return false;
                var youtubeService = GetService(_tokenService.ChannelToken[DomainType.YouTube]);

                var request = youtubeService.Comments.Delete(commentId);
                await request.ExecuteAsync();
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        #endregion
    }
}
