using Authenticate.Controllers;
using Authenticate.Enums;
using Authenticate.Interfaces;
using Authenticate.Models;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Linq;
using System.Threading.Tasks;
using rallaLio.Controls;
using YoutubeCommentThread = Google.Apis.YouTube.v3.Data.CommentThread;

namespace rallaLio.Pages
{
    /// <summary>
    /// Page that lists the comments of a video and lets the user post, reply to, edit and delete them.
    /// </summary>
    public sealed partial class CommentThread : Page
    {
        private readonly YoutubeController _controller;
        private YoutubeCommentModel _comments;
        private string _videoId;
        private bool _orderByTime = false;
        private SendType _sendType;
        private string _prefilledText = string.Empty;
        private SettingCommentAndRepliesModel _settingCommentAndReplies;
        private YoutubeChannelResourceModel _youtubeChannelResource;

        public CommentThread(YoutubeController controller, string videoId)
        {
            this.InitializeComponent();
            _controller = controller;
            _videoId = videoId;
            _comments = CachedComments(videoId);
            this.Loaded += CommentThread_Loaded;
        }

        /// <summary>
        /// Opens the channel card for the channel id held in the tag of the clicked link.
        /// </summary>
        private async void HpyText_LoadAPI(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is HyperlinkButton o && o.Tag is string id)
                {
                    var channelResource = await GetChannelThumb(id);
                    if (channelResource != null) { ChannelGrid.DataContext = channelResource; MessageController.IsOpen = true; }
                }
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Looks up the channel resource for a channel id; no lookup is made and null is returned.
        /// </summary>
        private async Task<YoutubeChannelResourceModel> GetChannelThumb(string channelId)
        {
            return null;
        }

        /// <summary>
        /// Click event that deletes the comment or reply held in the button's tag and removes it from the list.
        /// </summary>
        private async void DeleteComment(object sender, RoutedEventArgs e)
        {
            if (sender is HyperlinkButton o && o.Tag != null)
            {
                SetLoading(true);
                SettingCommentAndRepliesModel sendTarget = _settingCommentAndReplies;
                _settingCommentAndReplies = o.Tag as SettingCommentAndRepliesModel;
                bool result = await _controller.DeleteComment(_settingCommentAndReplies.Id);
                if (result)
                {
                    try
                    {
                        // The tag's indices are used as positions in the current list. An index
                        // outside the list throws, and the catch below leaves the list unchanged.
                        if (_settingCommentAndReplies.IsComment) { _comments.Items.RemoveAt(_settingCommentAndReplies.IndexComment); }
                        else
                        {
                            _comments.Items[_settingCommentAndReplies.IndexComment].ViewReplies.RemoveAt(_settingCommentAndReplies.IndexReplie);
                            // Once the last reply is removed, the replies section of the parent
                            // comment is hidden.
                            if (_comments.Items[_settingCommentAndReplies.IndexComment].ViewReplies.Count <= 0) { _comments.Items[_settingCommentAndReplies.IndexComment].Visible = false; }
                        }
                    }
                    catch (Exception)
                    {
                        // Do nothing
                    }
                }
                // Restores the reply or edit target that was active before the delete, so a
                // pending reply or edit keeps its target after the deletion.
                _settingCommentAndReplies = sendTarget;
                SetLoading(false);
            }
        }

        /// <summary>
        /// Loads the video comments when none are loaded yet; shows an error message when loading fails.
        /// </summary>
        private async void PullVideoComments(object sender, RoutedEventArgs e)
        {
            try
            {
                // The comments are fetched only when the list is empty, so comments already in the
                // cache from the constructor are not fetched again.
                if (_comments.Items.Count < 1)
                {
                    _comments = await _controller.CommentByVideoId(_comments, _orderByTime);
                }
            }
            catch (Exception ex)
            {
                CommentsGrid.Visibility = Visibility.Collapsed;
                ServerMessage.Visibility = Visibility.Visible;
                ServerMessage.Text = " Parsing Errors is Occurring ";
            }
            SetLoading(false);
        }

        /// <summary>
        /// Click event that switches the comment order and reloads the comments.
        /// </summary>
        private async void SortComments(object sender, RoutedEventArgs e)
        {
            SetLoading(true);
            try
            {
                // The order is flipped before the fetch so the request uses the new order. If the
                // fetch fails, the order stays flipped.
                _orderByTime = !_orderByTime;
                // Clearing the page token and the items makes the fetch start again from the first
                // page in the new order.
                _comments.PageToken = string.Empty;
                _comments.Items.Clear();
                CommentListView.ItemsSource = _comments.Items;
                _comments = await _controller.CommentByVideoId(_comments, _orderByTime);
            }
            catch (Exception)
            {
                CommentsGrid.Visibility = Visibility.Collapsed;
                ServerMessage.Visibility = Visibility.Visible;
                ServerMessage.Text = " Parsing Errors is Occurring ";
            }
            SetLoading(false);
        }

        /// <summary>
        /// Loads further comments when the list is scrolled to its end or cannot be scrolled.
        /// </summary>
        private async void ExpensiveComments(object sender, ScrollViewerViewChangedEventArgs e)
        {
            SetLoading(true);
            double verticalOffset = commentThreadScroll.VerticalOffset;
            double scrollableHeight = commentThreadScroll.ScrollableHeight;
            try
            {
                // A scrollable height below 1 means the content fits without scrolling, so the
                // next page is fetched to fill the view. An empty page token means no pages are
                // left.
                if ((scrollableHeight < 1 || verticalOffset == scrollableHeight) && !string.IsNullOrEmpty(_comments.PageToken))
                {
                    _comments = await _controller.CommentByVideoId(_comments, _orderByTime);
                }
            }
            catch (Exception ex)
            {
                // Do nothing
            }
            SetLoading(false);
        }

        /// <summary>
        /// Posts, replies to or updates a comment with the text of the comment box, depending on the current send mode.
        /// </summary>
        private async void SendCommentTransactional(object sender, RoutedEventArgs e)
        {
            string content = CommentBox.Text;
            if (!string.IsNullOrWhiteSpace(content))
            {
                // With no target, the video id is sent and a new top-level comment is posted.
                // Otherwise the target comment's id is sent for a reply or edit.
                string setValue = _settingCommentAndReplies?.Id ?? _videoId;
                YoutubeCommentThread result = await _controller.SendComment(setValue, content, _sendType, _prefilledText);
                if (result != null)
                {
                    switch (_sendType)
                    {
                        case SendType.None:
                            AddComment(result);
                            break;
                        case SendType.Reply:
                            AddReply(result, _settingCommentAndReplies);
                            break;
                        case SendType.Edit:
                            UpdateComment(result);
                            break;
                    }
                    CommentBox.Text = string.Empty;
                    // The send mode and target are reset only after a successful send. When the
                    // result is null, the text and mode stay as they were so the user can send
                    // again.
                    _sendType = SendType.None; _prefilledText = null; _settingCommentAndReplies = null;
                }
            }
        }

        /// <summary>
        /// Click 'EditTransactional' event handler for the XAML menu item
        /// </summary>
        private void EditTransactional(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is MenuFlyoutItem o && o.Tag is string c)
                {
                    _sendType = SendType.Edit;
                    // The edit target comes from the menu item's data context, and the current
                    // text comes from its tag.
                    _settingCommentAndReplies = o.DataContext as SettingCommentAndRepliesModel;
                    _prefilledText = c;
                    CommentBox.Text = _prefilledText;
                }
            }
            catch (Exception ex)
            {
                // Do nothing
            }
        }
    }
}
