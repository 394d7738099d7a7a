/*
 * Holds one top-level YouTube comment for data binding: each setter stores the value and raises
 * PropertyChanged only when the new value differs, so bound views refresh just for real changes.
 * Text, like counts and dates are kept as display strings. IsViewReplies switches iconContent
 * between two glyph codes as a side effect, ViewReplies holds the reply items, and Setting carries
 * the id and list position used to find this comment again.
 */
using System.Net.Http;
using System.Web;
using System.ComponentModel;
using Google.Apis.YouTube.v3.Data;
using Google.Apis.YouTube.v3;
using System.Collections.ObjectModel;

namespace Authenticate.Models
{
	public class YoutubeCommentDatumModel : INotifyPropertyChanged
	{

		private SettingCommentAndRepliesModel _setting;

		public SettingCommentAndRepliesModel Setting
		{
			get { return _setting; }
			set
			{
				// Comparison is by reference here, so assigning a new instance with equal contents
				// still notifies.
				if (_setting != value)
				{
					_setting = value;
					RaisePropertyChanged(nameof(Setting));
				}
			}
		}

		private string _commentId;

		public string CommentId
		{
			get { return _commentId; }
			set
			{
				if (_commentId != value)
				{
					_commentId = value;
					RaisePropertyChanged(nameof(CommentId));
				}
			}
		}

		private string _userId;

		public string UserId
		{
			get { return _userId; }
			set
			{
				if (_userId != value)
				{
					_userId = value;
					RaisePropertyChanged(nameof(UserId));
				}
			}
		}

		private string _name;

		public string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					RaisePropertyChanged(nameof(Name));
				}
			}
		}

		private string _picture;

		public string Picture
		{
			get { return _picture; }
			set
			{
				if (_picture != value)
				{
					_picture = value;
					RaisePropertyChanged(nameof(Picture));
				}
			}
		}

		private string _date;

		public string Date
		{
			get { return _date; }
			set
			{
				if (_date != value)
				{
					_date = value;
					RaisePropertyChanged(nameof(Date));
				}
			}
		}

		/// <summary>
		/// Backing field for Text, whose property sits near the end of the class.
		/// </summary>
		private string _text;
		private string _likeCount;

		public string LikeCount
		{
			get { return _likeCount; }
			set
			{
				if (_likeCount != value)
				{
					_likeCount = value;
					RaisePropertyChanged(nameof(LikeCount));
				}
			}
		}

		private bool _isMineComment;

		public bool IsMineComment
		{
			get { return _isMineComment; }
			set
			{
				if (_isMineComment != value)
				{
					_isMineComment = value;
					RaisePropertyChanged(nameof(IsMineComment));
				}
			}
		}

		private ObservableCollection<YoutubeCommentRepliesModel> _replies;

		/// <summary>
		/// Replacing the collection notifies; adding or removing replies inside it does not pass
		/// through this setter.
		/// </summary>
		public ObservableCollection<YoutubeCommentRepliesModel> ViewReplies
		{
			get { return _replies; }
			set
			{
				if (_replies != value)
				{
					_replies = value;
					RaisePropertyChanged(nameof(ViewReplies));
				}
			}
		}
		private bool _visible;

		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					RaisePropertyChanged(nameof(Visible));
				}
			}
		}

		private string _iconContent = "\uE26F";
		public string iconContent
		{
			get { return _iconContent; }
			set
			{
				if (_iconContent != value)
				{
					_iconContent = value;
					RaisePropertyChanged(nameof(iconContent));
				}
			}
		}

		private bool _isViewReplies = false;
		public bool IsViewReplies
		{
			get { return _isViewReplies; }
			set
			{
				if (_isViewReplies != value)
				{
					_isViewReplies = value;
					// iconContent is set before IsViewReplies notifies, so listeners of either
					// property see both values already updated.
					iconContent = (!IsViewReplies)
						? "\uE26F"
                        : "\uE026";
                    RaisePropertyChanged(nameof(IsViewReplies));
				}
			}
		}

		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					RaisePropertyChanged(nameof(Text));
				}
			}
		}

		public event PropertyChangedEventHandler? PropertyChanged;

		protected void RaisePropertyChanged(string name)
		{
			// Copying the handler to a local keeps a subscriber removed on another thread between
			// the null check and the call from causing a null reference.
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
