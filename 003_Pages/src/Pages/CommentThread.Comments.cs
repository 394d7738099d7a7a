using Authenticate.Enums;
using Authenticate.Mappers;
using Authenticate.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.ObjectModel;
using rallaLio.Services;
using YoutubeComment = Google.Apis.YouTube.v3.Data.Comment;
using YoutubeCommentThread = Google.Apis.YouTube.v3.Data.CommentThread;

namespace rallaLio.Pages
{
    public sealed partial class CommentThread
    {
        /// <summary>
        /// The comments of the video loaded so far, kept for the next time its comments are shown
        /// </summary>
        private static YoutubeCommentModel CachedComments(string videoId)
        {
            // One model per video id is made on first use and kept in the shared cache. Later
            // calls return the same instance, so loaded and added comments persist.
            if (!ApplicationService.CommentCache.TryGetValue(videoId, out YoutubeCommentModel comments))
            {
                comments = new YoutubeCommentModel { VideoId = videoId };
                ApplicationService.CommentCache[videoId] = comments;
            }
            return comments;
        }

        private void CommentThread_Loaded(object sender, RoutedEventArgs e)
        {
            _orderByTime = _comments.OrderByTime;
            // The loading bar shows only while the cache holds no comments for the video.
            SetLoading(_comments.Items.Count < 1);
        }

        private void SetLoading(bool isLoading)
        {
            LoadingBar.Visibility = isLoading ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Click event that makes the comment box's text a reply to the comment
        /// </summary>
        private void ReplyComment(object sender, RoutedEventArgs e)
        {
            if (sender is HyperlinkButton o && o.DataContext is YoutubeCommentDatumModel comment)
            {
                // The send type and the comment's setting are stored for sending the reply. A
                // comment by X gets the box prefilled with "@X ".
                _sendType = SendType.Reply;
                _settingCommentAndReplies = comment.Setting;
                _prefilledText = "@" + comment.Name + " ";
                CommentBox.Text = _prefilledText;
            }
        }

        /// <summary>
        /// Click event that shows or hides the replies of the comment
        /// </summary>
        private void ExpandReplies(object sender, RoutedEventArgs e)
        {
            if (sender is HyperlinkButton o && o.DataContext is YoutubeCommentDatumModel comment)
            {
                // Visible follows IsViewReplies, so both flip together.
                comment.IsViewReplies = !comment.IsViewReplies;
                comment.Visible = comment.IsViewReplies;
            }
        }

        private void AddComment(YoutubeCommentThread result) => AddComment(_comments, result);

        private void AddReply(YoutubeCommentThread result, SettingCommentAndRepliesModel setting) => AddReply(_comments, result, setting);

        /// <summary>
        /// This uses the setting last stored in _settingCommentAndReplies, as ReplyComment stores
        /// it.
        /// </summary>
        private void UpdateComment(YoutubeCommentThread result) => UpdateComment(_comments, result, _settingCommentAndReplies);

        /// <summary>
        /// Adds the comment just sent at the end of the list
        /// </summary>
        internal static void AddComment(YoutubeCommentModel comments, YoutubeCommentThread result)
        {
            string userId = result.Snippet.TopLevelComment.Snippet.AuthorChannelId.Value;
            // The new comment's index is the count before adding it, which is its position at the
            // end.
            comments.Items.Add(new YoutubeMapper().Comments(result.Id, result, userId, null, comments.Items.Count));
        }

        /// <summary>
        /// Adds the reply just sent under its comment, and shows the comment's replies
        /// </summary>
        internal static void AddReply(YoutubeCommentModel comments, YoutubeCommentThread result, SettingCommentAndRepliesModel setting)
        {
            // IndexComment must be a valid index into Items. The reply's own index is the number
            // of replies before it.
            YoutubeCommentDatumModel comment = comments.Items[setting.IndexComment];
            YoutubeComment reply = result.Snippet.TopLevelComment;
            // The reply list is created on the first reply.
            comment.ViewReplies ??= new ObservableCollection<YoutubeCommentRepliesModel>();
            comment.ViewReplies.Add(new YoutubeMapper().CommentReplies(reply, reply.Snippet.AuthorChannelId.Value, setting.IndexComment, comment.ViewReplies.Count));
            // Replies are expanded so the new reply is seen.
            comment.IsViewReplies = true;
            comment.Visible = true;
        }

        /// <summary>
        /// Puts the edited text in the comment or reply that was edited
        /// </summary>
        internal static void UpdateComment(YoutubeCommentModel comments, YoutubeCommentThread result, SettingCommentAndRepliesModel setting)
        {
            string text = result.Snippet.TopLevelComment.Snippet.TextOriginal;
            // IsComment selects the comment itself. Otherwise IndexReplie picks the reply under
            // IndexComment, and both must be in range.
            if (setting.IsComment) { comments.Items[setting.IndexComment].Text = text; }
            else { comments.Items[setting.IndexComment].ViewReplies[setting.IndexReplie].Text = text; }
        }
    }
}
