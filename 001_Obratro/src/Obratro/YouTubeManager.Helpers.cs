using Authenticate.Enums;
using Authenticate.Models;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;
using Windows.Web.Syndication;

namespace Obratro
{
    internal partial class YouTubeManager
    {
        /// <summary>
        /// Whether the user has signed in to YouTube
        /// </summary>
        public bool IsApiReady() => _tokenService.ChannelToken?.ContainsKey(DomainType.YouTube) ?? false;

        /// <summary>
        /// The YouTube API, as the signed-in user when a token is given
        /// </summary>
        private YouTubeService GetService(TokenModel token = null)
        {
            // Builds a new service on every call. Without a token it carries no credential, and
            // only public data can be requested.
            return new YouTubeService(new BaseClientService.Initializer
            {
                HttpClientInitializer = token is null ? null : GoogleCredential.FromAccessToken(token.AccessToken),
                ApplicationName = _applicationName,
            });
        }

        /// <summary>
        /// The ids of the videos of a channel feed, newest first
        /// </summary>
        private List<string> ReadFeedVideoIds(SyndicationFeed feed)
        {
            // Takes the text after the last colon of each entry id. An id without a colon is kept
            // whole.
            return feed.Items.Select(item => item.Id.Split(':').Last()).ToList();
        }

        private VideosResource.ListRequest PrepareVideoRequest(VideosResource.ListRequest request, List<string> videoIds, bool liveFirst)
        {
            // All ids go into one request as a comma-separated list.
            request.Id = string.Join(",", videoIds);
            return request;
        }

        /// <summary>
        /// The video that is live, else the newest one
        /// </summary>
        private string? SelectVideoId(VideoListResponse response)
        {
            // A video whose snippet reports "live" wins over feed order. An empty or null response
            // gives null.
            var live = response?.Items?.FirstOrDefault(video => video.Snippet?.LiveBroadcastContent == "live");
            return (live ?? response?.Items?.FirstOrDefault())?.Id;
        }
    }
}
