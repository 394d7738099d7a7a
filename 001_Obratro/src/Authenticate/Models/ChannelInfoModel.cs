/*
 * Holds one set of video, rating, token and channel values as a mutable object that raises change
 * notifications. Every property follows the same pattern: its setter stores the value in a private
 * backing field, then calls OnPropertyChanged with the property's own name, so listeners are told
 * only after the new value is readable. Setters never compare old and new values or validate
 * input. Assigning the same value again still raises an event, and null, zero or any int is
 * accepted. No property depends on another, so they can be assigned in any order.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Authenticate.Models
{
    /// <summary>
    /// Implementing INotifyPropertyChanged lets data bindings or other listeners subscribe to
    /// PropertyChanged and re-read a property when its name is reported.
    /// </summary>
    public class ChannelInfoModel : INotifyPropertyChanged
    {
        //VIDEO INFO
        private string _VideoId;
        /// <summary>
        /// String fields without an initializer start as null, so a reader must expect null until
        /// the setter runs; only _ChannelUrl below starts as an empty string.
        /// </summary>
        private string _Title;
        private string _ChannelId;
        private string _SubscribedId;
        private string _Name;
        private string _Thumbnail;
        private bool _HasSubscribed = false;
        //VIDEO ANALYTY INFO
        private ulong? _FollowsCount = 1;
        /// <summary>
        /// The nullable counts start at 1 rather than 0 or null. Their setters also accept null,
        /// which then reaches listeners as a real value.
        /// </summary>
        private ulong? _ViewsCount = 1;
        private ulong? _CommentsCount = 1;
        /// <summary>
        /// Unlike the counts above, the like and dislike counts cannot be null and start at 0.
        /// </summary>
        private ulong _LikeCount = 0;
        private ulong _DislikeCount = 0;

        /// <summary>
        /// The video flags all start false until a setter changes them.
        /// </summary>
        private bool _IsLive = false;
        private bool _CanRateVideo = false;
        private bool _CanComments = false;
        private bool _IsLiked = false;
        private bool _IsDisliked = false;
        private string _ChannelUrl = string.Empty;
        /// <summary>
        /// このAccessTokenを追加した際に必要な情報が取得できれば有効になる
        /// </summary>
        private bool _TokenAvailable = false;

        /// <summary>
        /// 0=YouTube, 2=Dailymotion(Selenium), 4=Dailymotion(OAuthToken)
        /// </summary>
        private int _ServiceType = -1;

        //CHANNEL INFO
        private string _ScreenName;
        private bool _IsAvailable = false;
        private bool _IsVerified = false;
        private string _Description;
        /// <summary>
        /// Channel totals are non-nullable and start at 0, so an unset total cannot be told apart
        /// from a real zero.
        /// </summary>
        private ulong _ChannelViewCount = 0;
        private ulong _VideoCount = 0;
        private string _UserLogin;
        private bool _IsYouTube = false;
        /// <summary>
        /// _GameId starts at 0 and, like the other ulong fields, cannot hold a negative value.
        /// </summary>
        private ulong _GameId = 0;
        private bool _CanSubscribe = false;

        /// <summary>
        /// Null while nobody has subscribed; handlers are added and removed through the standard
        /// event accessors.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Protected and virtual so a subclass can add work to every notification; the property
        /// setters are its only callers here.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the delegate once, so with no subscribers it does
            // nothing, and a handler removed at the same moment cannot cause a null reference.
            // Handlers run synchronously on the setter's thread before the setter returns.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string VideoId
        {
            get => _VideoId;
            set
            {
                _VideoId = value;
                // nameof ties the reported name to the property, so a rename keeps the event name
                // matching the property.
                OnPropertyChanged(nameof(VideoId));
            }
        }

        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string ChannelId
        {
            get => _ChannelId;
            set
            {
                _ChannelId = value;
                OnPropertyChanged(nameof(ChannelId));
            }
        }

        public string SubscribedId
        {
            get => _SubscribedId;
            set
            {
                _SubscribedId = value;
                OnPropertyChanged(nameof(SubscribedId));
            }
        }

        public string Name
        {
            get => _Name;
            set
            {
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Thumbnail
        {
            get => _Thumbnail;
            set
            {
                _Thumbnail = value;
                OnPropertyChanged(nameof(Thumbnail));
            }
        }

        public bool HasSubscribed
        {
            get => _HasSubscribed;
            set
            {
                _HasSubscribed = value;
                OnPropertyChanged(nameof(HasSubscribed));
            }
        }

        /// <summary>
        /// Setting null is allowed and is reported like any other value, so listeners must handle a
        /// missing count.
        /// </summary>
        public ulong? FollowsCount
        {
            get => _FollowsCount;
            set
            {
                _FollowsCount = value;
                OnPropertyChanged(nameof(FollowsCount));
            }
        }
        public ulong? ViewsCount
        {
            get => _ViewsCount;
            set
            {
                _ViewsCount = value;
                OnPropertyChanged(nameof(ViewsCount));
            }
        }
        public ulong? CommentsCount
        {
            get => _CommentsCount;
            set
            {
                _CommentsCount = value;
                OnPropertyChanged(nameof(CommentsCount));
            }
        }

        /// <summary>
        /// A plain ulong, so zero is the lowest value and no null state exists.
        /// </summary>
        public ulong LikeCount
        {
            get => _LikeCount;
            set
            {
                _LikeCount = value;
                OnPropertyChanged(nameof(LikeCount));
            }
        }

        public ulong DislikeCount
        {
            get => _DislikeCount;
            set
            {
                _DislikeCount = value;
                OnPropertyChanged(nameof(DislikeCount));
            }
        }

        public bool IsLive
        {
            get => _IsLive;
            set
            {
                _IsLive = value;
                OnPropertyChanged(nameof(IsLive));
            }
        }

        public bool CanRateVideo
        {
            get => _CanRateVideo;
            set
            {
                _CanRateVideo = value;
                OnPropertyChanged(nameof(CanRateVideo));
            }
        }

        public bool CanComments
        {
            get => _CanComments;
            set
            {
                _CanComments = value;
                OnPropertyChanged(nameof(CanComments));
            }
        }

        public bool IsLiked
        {
            get => _IsLiked;
            set
            {
                _IsLiked = value;
                OnPropertyChanged(nameof(IsLiked));
            }
        }

        public bool IsDisliked
        {
            get => _IsDisliked;
            set
            {
                _IsDisliked = value;
                OnPropertyChanged(nameof(IsDisliked));
            }
        }

        public string ChannelUrl
        {
            get => _ChannelUrl;
            set
            {
                _ChannelUrl = value;
                OnPropertyChanged(nameof(ChannelUrl));
            }
        }

        /// <summary>
        /// The setter only records the flag; nothing here derives it from the other properties.
        /// </summary>
        public bool TokenAvailable
        {
            get => _TokenAvailable;
            set
            {
                _TokenAvailable = value;
                OnPropertyChanged(nameof(TokenAvailable));
            }
        }

        /// <summary>
        /// Any int is stored without a check against the codes listed on _ServiceType. The starting
        /// -1 matches none of them, which lets a reader tell an unset value from a chosen one.
        /// </summary>
        public int ServiceType
        {
            get => _ServiceType;
            set
            {
                _ServiceType = value;
                OnPropertyChanged(nameof(ServiceType));
            }
        }
    

        public string ScreenName
        {
            get => _ScreenName;
            set
            {
                _ScreenName = value;
                OnPropertyChanged(nameof(ScreenName));
            }
        }

        public bool IsAvailable
        {
            get => _IsAvailable;
            set
            {
                _IsAvailable = value;
                OnPropertyChanged(nameof(IsAvailable));
            }
        }

        public bool IsVerified
        {
            get => _IsVerified;
            set
            {
                _IsVerified = value;
                OnPropertyChanged(nameof(IsVerified));
            }
        }

        public string Description
        {
            get => _Description;
            set
            {
                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public ulong ChannelViewCount
        {
            get => _ChannelViewCount;
            set
            {
                _ChannelViewCount = value;
                OnPropertyChanged(nameof(ChannelViewCount));
            }
        }

        public ulong VideoCount
        {
            get => _VideoCount;
            set
            {
                _VideoCount = value;
                OnPropertyChanged(nameof(VideoCount));
            }
        }

        public string UserLogin
        {
            get => _UserLogin;
            set
            {
                _UserLogin = value;
                OnPropertyChanged(nameof(UserLogin));
            }
        }

        /// <summary>
        /// Stored separately from ServiceType, and neither setter updates the other, so a caller
        /// changing one must set the other itself to keep them consistent.
        /// </summary>
        public bool IsYouTube
        {
            get => _IsYouTube;
            set
            {
                _IsYouTube = value;
                OnPropertyChanged(nameof(IsYouTube));
            }
        }

        public ulong GameId
        {
            get => _GameId;
            set
            {
                _GameId = value;
                OnPropertyChanged(nameof(GameId));
            }
        }

        /// <summary>
        /// Independent of HasSubscribed; setting one does not change the other.
        /// </summary>
        public bool CanSubscribe
        {
            get => _CanSubscribe;
            set
            {
                _CanSubscribe = value;
                OnPropertyChanged(nameof(CanSubscribe));
            }
        }
    }
}
