/*
 * Describes one subscribed channel: plain auto-properties hold names, ids and URLs, while
 * IsStreamLive raises PropertyChanged so that bound listeners learn when live status changes.
 */
using Authenticate.Enums;
using System;
using System.ComponentModel;

namespace Authenticate.Models
{
    public class SubscribeDatumModel : INotifyPropertyChanged
    {
        #region 
        public DomainType DomainName { get; set; }
        public String Name { get; set; }
        public String SubscribeId { get; set; }
        public String ChannelId { get; set; }
        public String ChannelLogin { get; set; }
        public String ImageUrl { get; set; }
        public String UrlChannelPage { get; set; }
        public String UrlChannelVideos { get; set; }
        public String UrlLiveVideo { get; set; }
        /// <summary>
        /// Backing field for IsStreamLive; writing it directly skips the change notification.
        /// </summary>
        Boolean _isStreamLive;
        public String Title2 { get; set; }
        public String UpdateChannel { get; set; }
        public String VideoliveId { get; set; }
        #endregion

        #region
        /// <summary>
        /// IsStreamLive is the only property here that notifies; changes to the others are not
        /// announced.
        /// </summary>
        public Boolean IsStreamLive
        {
            get { return _isStreamLive; }
            set
            {
                // The event is raised on every set, even when the new value equals the old one.
                _isStreamLive = value;
                RaisePropertyChanged("IsStreamLive");
            }
        }
        #endregion

        #region
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(String name)
        {
            // The null-conditional call means raising with no subscribers does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
