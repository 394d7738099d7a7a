/*
 * Holds one reply under a YouTube comment for data binding, with the same notify-only-on-change
 * setters as the top-level comment model. ParentId links the reply to its thread, and Setting
 * carries the reply's own id with both comment and reply positions.
 */
using System.Net.Http;
using System.Web;
using System.ComponentModel;
using Google.Apis.YouTube.v3.Data;
using Google.Apis.YouTube.v3;

namespace Authenticate.Models
{
	public class YoutubeCommentRepliesModel : INotifyPropertyChanged
	{
		private SettingCommentAndRepliesModel _setting;

		public SettingCommentAndRepliesModel Setting
		{
			get { return _setting; }
			set
			{
				if (_setting != value)
				{
					_setting = value;
					RaisePropertyChanged(nameof(Setting));
				}
			}
		}

		private string _parentId;

		public string ParentId
		{
			get { return _parentId; }
			set
			{
				if (_parentId != value)
				{
					_parentId = value;
					RaisePropertyChanged(nameof(ParentId));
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
		/// Backing field for Text, declared here but exposed near the end of the class.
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

		/// <summary>
		/// Plain auto-property: changing repliesList raises no PropertyChanged, so bound views do
		/// not refresh from it.
		/// </summary>
		public string repliesList { get; set; }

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
			// Local copy of the handler so an unsubscribe between the check and the call cannot
			// leave it null.
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
