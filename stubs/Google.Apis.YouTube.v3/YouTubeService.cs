// Stand-in for the NuGet package Google.Apis.YouTube.v3 (not served here), with only the members
// that the program calls. It makes real HTTP requests in the YouTube Data API v3 shapes through the
// Google.Apis core library (requests, parameters, credentials, JSON) and parses the replies.
// Base address: the environment variable YOUTUBE_API_URL (e.g. http://127.0.0.1:5123/), default
// https://youtube.googleapis.com/ ; an Initializer.BaseUri, when given, wins. Paths: youtube/v3/<resource>.
// `part` is required, as in the real package: a request without it is refused before it is sent.
using System;
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.YouTube.v3
{
    /// <summary>The YouTube Data API v3 service.</summary>
    public class YouTubeService : BaseClientService
    {
        private const string ApiUrlSetting = "YOUTUBE_API_URL";
        private const string DefaultApiUrl = "https://youtube.googleapis.com/";

        public YouTubeService(Initializer initializer) : base(initializer)
        {
            Channels = new ChannelsResource(this);
            Videos = new VideosResource(this);
            Subscriptions = new SubscriptionsResource(this);
            CommentThreads = new CommentThreadsResource(this);
            Comments = new CommentsResource(this);
        }

        public virtual ChannelsResource Channels { get; }
        public virtual VideosResource Videos { get; }
        public virtual SubscriptionsResource Subscriptions { get; }
        public virtual CommentThreadsResource CommentThreads { get; }
        public virtual CommentsResource Comments { get; }

        public override string Name => "youtube";
        /// <summary>
        /// The real YouTubeService returns the override or its fixed default address and reads no
        /// environment variable; only this stub looks at YOUTUBE_API_URL and adds a missing
        /// trailing slash.
        /// </summary>
        public override string BaseUri => BaseUriOverride ?? ConfiguredBaseUri();
        public override string BasePath => "";
        public override IList<string> Features => Array.Empty<string>();

        private static string ConfiguredBaseUri()
        {
            var url = Environment.GetEnvironmentVariable(ApiUrlSetting);
            if (string.IsNullOrWhiteSpace(url)) return DefaultApiUrl;
            url = url.Trim();
            return url.EndsWith("/") ? url : url + "/";
        }
    }

    /// <summary>Declares the request parameters of a request to the core library.</summary>
    internal static class Parameters
    {
        internal static IDictionary<string, IParameter> Query(this IDictionary<string, IParameter> parameters, string name, bool required = false)
        {
            parameters.Add(name, new Parameter { Name = name, IsRequired = required, ParameterType = "query" });
            return parameters;
        }
    }

    /// <summary>A request that sends a resource in its body, with the parts of it to return.</summary>
    public abstract class BodyRequest<TBody> : ClientServiceRequest<TBody>
    {
        private readonly TBody body;
        protected BodyRequest(IClientService service, TBody body, string part) : base(service) { this.body = body; Part = part; InitParameters(); }

        [RequestParameter("part", RequestParameterType.Query)]
        public virtual string Part { get; private set; }

        protected override object GetBody() => body;

        protected override void InitParameters()
        {
            base.InitParameters();
            RequestParameters.Query("part", true);
        }
    }

    /// <summary>A request that deletes the resource of an id.</summary>
    public abstract class DeleteByIdRequest : ClientServiceRequest<string>
    {
        protected DeleteByIdRequest(IClientService service, string id) : base(service) { Id = id; InitParameters(); }

        [RequestParameter("id", RequestParameterType.Query)]
        public virtual string Id { get; private set; }

        public override string MethodName => "delete";
        public override string HttpMethod => "DELETE";

        protected override void InitParameters()
        {
            base.InitParameters();
            RequestParameters.Query("id", true);
        }
    }

    public class ChannelsResource
    {
        private readonly IClientService service;
        internal ChannelsResource(IClientService service) { this.service = service; }

        public virtual ListRequest List(string part) => new ListRequest(service, part);

        /// <summary>GET youtube/v3/channels</summary>
        public class ListRequest : ClientServiceRequest<Data.ChannelListResponse>
        {
            internal ListRequest(IClientService service, string part) : base(service) { Part = part; InitParameters(); }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }
            [RequestParameter("mine", RequestParameterType.Query)]
            public virtual bool? Mine { get; set; }
            [RequestParameter("id", RequestParameterType.Query)]
            public virtual string Id { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "youtube/v3/channels";

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Query("part", true).Query("mine").Query("id");
            }
        }
    }

    public class SubscriptionsResource
    {
        private readonly IClientService service;
        internal SubscriptionsResource(IClientService service) { this.service = service; }

        public virtual ListRequest List(string part) => new ListRequest(service, part);
        public virtual InsertRequest Insert(Data.Subscription body, string part) => new InsertRequest(service, body, part);
        public virtual DeleteRequest Delete(string id) => new DeleteRequest(service, id);

        /// <summary>GET youtube/v3/subscriptions</summary>
        public class ListRequest : ClientServiceRequest<Data.SubscriptionListResponse>
        {
            internal ListRequest(IClientService service, string part) : base(service) { Part = part; InitParameters(); }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }
            [RequestParameter("mine", RequestParameterType.Query)]
            public virtual bool? Mine { get; set; }
            [RequestParameter("maxResults", RequestParameterType.Query)]
            public virtual long? MaxResults { get; set; }
            [RequestParameter("pageToken", RequestParameterType.Query)]
            public virtual string PageToken { get; set; }
            [RequestParameter("forChannelId", RequestParameterType.Query)]
            public virtual string ForChannelId { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "youtube/v3/subscriptions";

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Query("part", true).Query("mine").Query("maxResults").Query("pageToken").Query("forChannelId");
            }
        }

        /// <summary>POST youtube/v3/subscriptions</summary>
        public class InsertRequest : BodyRequest<Data.Subscription>
        {
            internal InsertRequest(IClientService service, Data.Subscription body, string part) : base(service, body, part) { }

            public override string MethodName => "insert";
            public override string HttpMethod => "POST";
            public override string RestPath => "youtube/v3/subscriptions";
        }

        /// <summary>DELETE youtube/v3/subscriptions?id=</summary>
        public class DeleteRequest : DeleteByIdRequest
        {
            internal DeleteRequest(IClientService service, string id) : base(service, id) { }

            public override string RestPath => "youtube/v3/subscriptions";
        }
    }

    public class VideosResource
    {
        private readonly IClientService service;
        internal VideosResource(IClientService service) { this.service = service; }

        public virtual ListRequest List(string part) => new ListRequest(service, part);
        public virtual GetRatingRequest GetRating(string id) => new GetRatingRequest(service, id);
        public virtual RateRequest Rate(string id, RateRequest.RatingEnum rating) => new RateRequest(service, id, rating);

        /// <summary>GET youtube/v3/videos</summary>
        public class ListRequest : ClientServiceRequest<Data.VideoListResponse>
        {
            internal ListRequest(IClientService service, string part) : base(service) { Part = part; InitParameters(); }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }
            [RequestParameter("id", RequestParameterType.Query)]
            public virtual string Id { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "youtube/v3/videos";

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Query("part", true).Query("id");
            }
        }

        /// <summary>GET youtube/v3/videos/getRating?id=</summary>
        public class GetRatingRequest : ClientServiceRequest<Data.VideoGetRatingResponse>
        {
            internal GetRatingRequest(IClientService service, string id) : base(service) { Id = id; InitParameters(); }

            [RequestParameter("id", RequestParameterType.Query)]
            public virtual string Id { get; private set; }

            public override string MethodName => "getRating";
            public override string HttpMethod => "GET";
            public override string RestPath => "youtube/v3/videos/getRating";

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Query("id", true);
            }
        }

        /// <summary>POST youtube/v3/videos/rate?id=&amp;rating=like|dislike|none</summary>
        public class RateRequest : ClientServiceRequest<string>
        {
            internal RateRequest(IClientService service, string id, RatingEnum rating) : base(service) { Id = id; Rating = rating; InitParameters(); }

            [RequestParameter("id", RequestParameterType.Query)]
            public virtual string Id { get; private set; }
            [RequestParameter("rating", RequestParameterType.Query)]
            public virtual RatingEnum Rating { get; private set; }

            public enum RatingEnum
            {
                [StringValue("like")] Like,
                [StringValue("dislike")] Dislike,
                [StringValue("none")] None,
            }

            public override string MethodName => "rate";
            public override string HttpMethod => "POST";
            public override string RestPath => "youtube/v3/videos/rate";

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Query("id", true).Query("rating", true);
            }
        }
    }

    public class CommentThreadsResource
    {
        private readonly IClientService service;
        internal CommentThreadsResource(IClientService service) { this.service = service; }

        public virtual ListRequest List(string part) => new ListRequest(service, part);
        public virtual InsertRequest Insert(Data.CommentThread body, string part) => new InsertRequest(service, body, part);

        /// <summary>GET youtube/v3/commentThreads</summary>
        public class ListRequest : ClientServiceRequest<Data.CommentThreadListResponse>
        {
            internal ListRequest(IClientService service, string part) : base(service) { Part = part; InitParameters(); }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }
            [RequestParameter("maxResults", RequestParameterType.Query)]
            public virtual long? MaxResults { get; set; }
            [RequestParameter("videoId", RequestParameterType.Query)]
            public virtual string VideoId { get; set; }
            [RequestParameter("pageToken", RequestParameterType.Query)]
            public virtual string PageToken { get; set; }
            [RequestParameter("order", RequestParameterType.Query)]
            public virtual OrderEnum? Order { get; set; }
            /// <summary>OAuth access token sent as the access_token query parameter.</summary>
            [RequestParameter("access_token", RequestParameterType.Query)]
            public virtual string AccessToken { get; set; }

            public enum OrderEnum
            {
                [StringValue("relevance")] Relevance,
                [StringValue("time")] Time,
            }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "youtube/v3/commentThreads";

            /// <summary>
            /// In the real package every request derives from a shared YouTube base request that
            /// declares access_token along with key, fields, quotaUser, prettyPrint and the other
            /// standard parameters; here only this list request declares access_token, and no
            /// request declares the others.
            /// </summary>
            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Query("part", true).Query("maxResults").Query("videoId").Query("pageToken").Query("order").Query("access_token");
            }
        }

        /// <summary>POST youtube/v3/commentThreads</summary>
        public class InsertRequest : BodyRequest<Data.CommentThread>
        {
            internal InsertRequest(IClientService service, Data.CommentThread body, string part) : base(service, body, part) { }

            public override string MethodName => "insert";
            public override string HttpMethod => "POST";
            public override string RestPath => "youtube/v3/commentThreads";
        }
    }

    public class CommentsResource
    {
        private readonly IClientService service;
        internal CommentsResource(IClientService service) { this.service = service; }

        public virtual InsertRequest Insert(Data.Comment body, string part) => new InsertRequest(service, body, part);
        public virtual UpdateRequest Update(Data.Comment body, string part) => new UpdateRequest(service, body, part);
        public virtual DeleteRequest Delete(string id) => new DeleteRequest(service, id);

        /// <summary>POST youtube/v3/comments</summary>
        public class InsertRequest : BodyRequest<Data.Comment>
        {
            internal InsertRequest(IClientService service, Data.Comment body, string part) : base(service, body, part) { }

            public override string MethodName => "insert";
            public override string HttpMethod => "POST";
            public override string RestPath => "youtube/v3/comments";
        }

        /// <summary>PUT youtube/v3/comments</summary>
        public class UpdateRequest : BodyRequest<Data.Comment>
        {
            internal UpdateRequest(IClientService service, Data.Comment body, string part) : base(service, body, part) { }

            public override string MethodName => "update";
            public override string HttpMethod => "PUT";
            public override string RestPath => "youtube/v3/comments";
        }

        /// <summary>DELETE youtube/v3/comments?id=</summary>
        public class DeleteRequest : DeleteByIdRequest
        {
            internal DeleteRequest(IClientService service, string id) : base(service, id) { }

            public override string RestPath => "youtube/v3/comments";
        }
    }
}

namespace Google.Apis.YouTube.v3.Data
{
    public class ChannelListResponse : IDirectResponseSchema
    {
        [JsonProperty("items")] public virtual IList<Channel> Items { get; set; }
        [JsonProperty("etag")] public virtual string ETag { get; set; }
    }

    public class Channel
    {
        [JsonProperty("id")] public virtual string Id { get; set; }
        [JsonProperty("snippet")] public virtual ChannelSnippet Snippet { get; set; }
        [JsonProperty("statistics")] public virtual ChannelStatistics Statistics { get; set; }
    }

    public class ChannelSnippet
    {
        [JsonProperty("title")] public virtual string Title { get; set; }
        [JsonProperty("customUrl")] public virtual string CustomUrl { get; set; }
        [JsonProperty("thumbnails")] public virtual ThumbnailDetails Thumbnails { get; set; }
    }

    /// <summary>The API sends these counts as JSON strings.</summary>
    public class ChannelStatistics
    {
        [JsonProperty("subscriberCount")] public virtual ulong? SubscriberCount { get; set; }
        [JsonProperty("videoCount")] public virtual ulong? VideoCount { get; set; }
        [JsonProperty("viewCount")] public virtual ulong? ViewCount { get; set; }
    }

    public class ThumbnailDetails
    {
        [JsonProperty("default")] public virtual Thumbnail Default__ { get; set; }
        [JsonProperty("medium")] public virtual Thumbnail Medium { get; set; }
        [JsonProperty("high")] public virtual Thumbnail High { get; set; }
    }

    public class Thumbnail
    {
        [JsonProperty("url")] public virtual string Url { get; set; }
    }

    public class SubscriptionListResponse : IDirectResponseSchema
    {
        [JsonProperty("items")] public virtual IList<Subscription> Items { get; set; }
        [JsonProperty("nextPageToken")] public virtual string NextPageToken { get; set; }
        [JsonProperty("pageInfo")] public virtual PageInfo PageInfo { get; set; }
        [JsonProperty("etag")] public virtual string ETag { get; set; }
    }

    public class PageInfo
    {
        [JsonProperty("totalResults")] public virtual int? TotalResults { get; set; }
        [JsonProperty("resultsPerPage")] public virtual int? ResultsPerPage { get; set; }
    }

    public class Subscription : IDirectResponseSchema
    {
        [JsonProperty("id")] public virtual string Id { get; set; }
        [JsonProperty("snippet")] public virtual SubscriptionSnippet Snippet { get; set; }
        [JsonProperty("contentDetails")] public virtual SubscriptionContentDetails ContentDetails { get; set; }
        [JsonProperty("etag")] public virtual string ETag { get; set; }
    }

    public class SubscriptionSnippet
    {
        [JsonProperty("title")] public virtual string Title { get; set; }
        [JsonProperty("resourceId")] public virtual ResourceId ResourceId { get; set; }
        [JsonProperty("thumbnails")] public virtual ThumbnailDetails Thumbnails { get; set; }
    }

    public class ResourceId
    {
        [JsonProperty("channelId")] public virtual string ChannelId { get; set; }
        [JsonProperty("kind")] public virtual string Kind { get; set; }
    }

    public class SubscriptionContentDetails
    {
        [JsonProperty("newItemCount")] public virtual long? NewItemCount { get; set; }
        [JsonProperty("totalItemCount")] public virtual long? TotalItemCount { get; set; }
    }

    public class VideoListResponse : IDirectResponseSchema
    {
        [JsonProperty("items")] public virtual IList<Video> Items { get; set; }
        [JsonProperty("etag")] public virtual string ETag { get; set; }
    }

    public class Video
    {
        [JsonProperty("id")] public virtual string Id { get; set; }
        [JsonProperty("snippet")] public virtual VideoSnippet Snippet { get; set; }
        [JsonProperty("statistics")] public virtual VideoStatistics Statistics { get; set; }
    }

    public class VideoSnippet
    {
        [JsonProperty("title")] public virtual string Title { get; set; }
        [JsonProperty("channelId")] public virtual string ChannelId { get; set; }
        [JsonProperty("liveBroadcastContent")] public virtual string LiveBroadcastContent { get; set; }
    }

    /// <summary>The API sends this count as a JSON string.</summary>
    public class VideoStatistics
    {
        [JsonProperty("viewCount")] public virtual ulong? ViewCount { get; set; }
    }

    public class VideoGetRatingResponse : IDirectResponseSchema
    {
        [JsonProperty("items")] public virtual IList<VideoRating> Items { get; set; }
        [JsonProperty("etag")] public virtual string ETag { get; set; }
    }

    public class VideoRating
    {
        [JsonProperty("rating")] public virtual string Rating { get; set; }
        [JsonProperty("videoId")] public virtual string VideoId { get; set; }
    }

    public class CommentThreadListResponse : IDirectResponseSchema
    {
        [JsonProperty("nextPageToken")] public virtual string NextPageToken { get; set; }
        [JsonProperty("pageInfo")] public virtual PageInfo PageInfo { get; set; }
        [JsonProperty("items")] public virtual IList<CommentThread> Items { get; set; }
        [JsonProperty("etag")] public virtual string ETag { get; set; }
    }

    public class CommentThread : IDirectResponseSchema
    {
        [JsonProperty("id")] public virtual string Id { get; set; }
        [JsonProperty("snippet")] public virtual CommentThreadSnippet Snippet { get; set; }
        [JsonProperty("replies")] public virtual CommentThreadReplies Replies { get; set; }
        [JsonProperty("etag")] public virtual string ETag { get; set; }
    }

    public class CommentThreadSnippet
    {
        [JsonProperty("videoId")] public virtual string VideoId { get; set; }
        [JsonProperty("topLevelComment")] public virtual Comment TopLevelComment { get; set; }
        [JsonProperty("canReply")] public virtual bool? CanReply { get; set; }
        [JsonProperty("isPublic")] public virtual bool? IsPublic { get; set; }
        [JsonProperty("totalReplyCount")] public virtual long? TotalReplyCount { get; set; }
    }

    public class CommentThreadReplies
    {
        [JsonProperty("comments")] public virtual IList<Comment> Comments { get; set; }
    }

    public class Comment : IDirectResponseSchema
    {
        [JsonProperty("id")] public virtual string Id { get; set; }
        [JsonProperty("snippet")] public virtual CommentSnippet Snippet { get; set; }
        [JsonProperty("etag")] public virtual string ETag { get; set; }
    }

    public class CommentSnippet
    {
        [JsonProperty("textOriginal")] public virtual string TextOriginal { get; set; }
        [JsonProperty("textDisplay")] public virtual string TextDisplay { get; set; }
        [JsonProperty("parentId")] public virtual string ParentId { get; set; }
        [JsonProperty("authorDisplayName")] public virtual string AuthorDisplayName { get; set; }
        [JsonProperty("authorProfileImageUrl")] public virtual string AuthorProfileImageUrl { get; set; }
        [JsonProperty("likeCount")] public virtual long? LikeCount { get; set; }
        [JsonProperty("authorChannelId")] public virtual CommentSnippetAuthorChannelId AuthorChannelId { get; set; }
        /// <summary>The json "publishedAt" (RFC 3339).</summary>
        [JsonProperty("publishedAt")] public virtual DateTimeOffset? PublishedAtDateTimeOffset { get; set; }
    }

    public class CommentSnippetAuthorChannelId
    {
        [JsonProperty("value")] public virtual string Value { get; set; }
    }
}
