/*
 * Turns YouTube Data API objects into the app's view models: a subscription into the shared
 * subscription model, a comment thread into a comment item and a single reply into a reply item.
 * The caller supplies the user's channel id to flag the user's own comments, plus the built
 * replies collection and list positions that are copied into each item's Setting.
 */
using Authenticate.Enums;
using Authenticate.Models;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;
using System.Collections.ObjectModel;

namespace Authenticate.Mappers
{
	public class YoutubeMapper
	{
		private const string channelUrl = "https://www.youtube.com/channel/{0}";
		private const string channelVideosUrl = "https://www.youtube.com/channel/{0}/videos";
		private const string videoliveUrl = "https://www.youtube.com/watch?v={0}";
		/// <summary>
		/// Title2 carries the subscription's new-item count as text, and a null count yields an
		/// empty string. A null videolive still produces UrlLiveVideo, ending in v= with nothing
		/// after it.
		/// </summary>
		public SubscribeDatumModel UserSubscribe(Subscription response, string channelId, string videolive)
		{
			return new SubscribeDatumModel() { 
				DomainName = DomainType.YouTube,
				SubscribeId = response.Id,
				Name = response.Snippet.Title,
				Title2 = response.ContentDetails.NewItemCount+"",
				ImageUrl = response.Snippet.Thumbnails.Medium.Url,
				ChannelId = response.Snippet.ResourceId.ChannelId,
				UrlChannelPage = string.Format(channelUrl, response.Snippet.ResourceId.ChannelId),
				UrlChannelVideos = string.Format(channelVideosUrl, response.Snippet.ResourceId.ChannelId),
				VideoliveId = videolive,
				UrlLiveVideo = string.Format(videoliveUrl, videolive),
			};
		}

		public YoutubeCommentDatumModel Comments(string commentId, CommentThread item, string userId, ObservableCollection<YoutubeCommentRepliesModel> replies, int indexComment)
        {
			// isMine stays false when the top-level author has no channel id, so such a comment is
			// never flagged as the user's.
			bool isMine = false;
			if (item.Snippet.TopLevelComment.Snippet.AuthorChannelId != null) isMine = userId == item.Snippet.TopLevelComment.Snippet.AuthorChannelId.Value;
			// Date is the publish time converted to local time and formatted with the current
			// culture, or empty when absent; the item starts with Visible false.
			return new YoutubeCommentDatumModel()
			{
				CommentId = commentId,
				UserId = userId,
				Name = item.Snippet.TopLevelComment.Snippet.AuthorDisplayName,
				Picture = item.Snippet.TopLevelComment.Snippet.AuthorProfileImageUrl,
				Date = item.Snippet.TopLevelComment.Snippet.PublishedAtDateTimeOffset != null ? $"{item.Snippet.TopLevelComment.Snippet.PublishedAtDateTimeOffset.Value.LocalDateTime}" : "",
				Text = item.Snippet.TopLevelComment.Snippet.TextOriginal,
				LikeCount = item.Snippet.TopLevelComment.Snippet.LikeCount.ToString(),
				IsMineComment = isMine,
				Visible = false,
				Setting = new SettingCommentAndRepliesModel()
				{
					Id = commentId,
					IndexComment = indexComment,
					IsComment = true,
				},
				ViewReplies = replies,
			};

		}

		public YoutubeCommentRepliesModel CommentReplies(Comment items, string userId, int indexComment, int indexReplie)
        {
			// Unlike Comments, a missing AuthorChannelId makes the right side null, so a null
			// userId matches and flags the reply as the user's.
			bool isMine = userId == items.Snippet.AuthorChannelId?.Value;
			return new YoutubeCommentRepliesModel()
			{
				ParentId = items.Snippet.ParentId,
				Name = items.Snippet.AuthorDisplayName,
				Picture = items.Snippet.AuthorProfileImageUrl,
				Date = items.Snippet.PublishedAtDateTimeOffset != null ? $"{items.Snippet.PublishedAtDateTimeOffset.Value.LocalDateTime}" : "",
				Text = items.Snippet.TextOriginal,
				LikeCount = items.Snippet.LikeCount.ToString(),
				IsMineComment = isMine,
				Setting = new SettingCommentAndRepliesModel()
				{
					Id = items.Id,
					IndexComment = indexComment,
					IndexReplie = indexReplie,
					IsComment = false,
				},
			};
		}
	}
}
