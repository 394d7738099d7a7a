using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using rallaLio.Enums;

namespace rallaLio.Models
{
    public partial class FavoriteModel : INotifyPropertyChanged
    {
        /// <value>The URL.</value>
        [JsonProperty("URL")]
        public global::System.String URL
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the origi n_ URL.
        /// </summary>
        /// <value>The origi n_ URL.</value>
		[JsonProperty("source")]
		public global::System.String ORIGIN_URL
		{
			// PlaylistImporter matches on this and VideoUrlId to find the entries a re-import
			// replaces.
			get;
			set;
		}

        /// <value>The type of the service.</value>
        [JsonProperty("host")]
        public global::rallaLio.Enums.ServicesEnum ServiceType
        {
            get;
            set;
        }

        /// <value>The title.</value>
        [JsonProperty("Title")]
        public global::System.String Title
        {
            get;
            set;
        }

        private global::System.String title { get; set; }

        /// <value>The date.</value>
        [JsonProperty("date")]
        public global::System.DateTime Date
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
		[JsonProperty("icon")]
		public global::System.String IMAGE
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the icon.
		/// </summary>
		/// <value>The icon.</value>
		[JsonIgnore]
		public global::System.String Icon
		{
			get
			{
				// This mirrors IMAGE and raises no change notification of its own.
				return IMAGE;
			}
		}

        /// <value>true if this instance is expanded; otherwise, false.</value>
        [JsonIgnore]
        public global::System.Boolean IsExpanded
        {
            get;
            set;
        }

		/// <summary>
		/// Gets the date extensive.
		/// </summary>
		/// <value>The date extensive.</value>
		[JsonIgnore]
		public global::System.String DateExtensive
		{
			get
			{
				// The format follows the current culture.
				return Date.ToLongDateString();
			}
		}

        private FavoriteShareDatumModel shareDatum { get; set; }

        /// <summary>
        /// Gets or sets the share datum.
        /// </summary>
        /// <value>The share datum.</value>
		[JsonIgnore]
		public global::rallaLio.Models.FavoriteShareDatumModel ShareDatum
		{
			get
			{
				return shareDatum;
			}
			set
			{
				// Notifications are raised only when a different reference is set.
				if (shareDatum != value)
				{
					shareDatum = value;
					RaisePropertyChanged(nameof(ShareDatum));
				}
			}
		}

		/// <summary>
		/// Gets the allow drop.
		/// </summary>
		/// <value>The allow drop.</value>
		[JsonIgnore]
		public global::System.Boolean AllowDrop
		{
			get
			{
				// Drops are allowed only onto folders.
				return IsFolder;
			}
		}

		/// <summary>
		/// Gets the is folder.
		/// </summary>
		/// <value>The is folder.</value>
		[JsonIgnore]
		public global::System.Boolean IsFolder
		{
			get
			{
				// An entry is a folder exactly when Children is non-null, even if empty. new()
				// makes an empty folder, and null makes a plain favourite.
				return Children is not null;
			}
		}

		/// <summary>
		/// Gets the is not folder.
		/// </summary>
		/// <value>The is not folder.</value>
		[JsonIgnore]
		public global::System.Boolean IsNotFolder
		{
			get
			{
				return !IsFolder;
			}
		}

		/// <summary>
		/// Gets the is not folder and radio.
		/// </summary>
		/// <value>The is not folder and radio.</value>
		[JsonIgnore]
		public global::System.Boolean IsNotFolderAndRadio
		{
			get
			{
				// A folder is never treated as a radio, whatever its ServiceType.
				return IsNotFolder && ServiceType == global::rallaLio.Enums.ServicesEnum.RADIO;
			}
		}

		/// <summary>
		/// Gets the can be shared.
		/// </summary>
		/// <value>The can be shared.</value>
		[JsonIgnore]
		public global::System.Boolean CanBeShared
		{
			get
			{
				// Sharing needs a plain favourite with a non-empty URL.
				return IsNotFolder && !global::System.String.IsNullOrEmpty(URL);
			}
		}

        private global::System.Collections.ObjectModel.ObservableCollection<global::rallaLio.Models.FavoriteModel> m_children { get; set; }

        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>The children.</value>
		[JsonProperty("Files")]
		public global::System.Collections.ObjectModel.ObservableCollection<global::rallaLio.Models.FavoriteModel> Children
		{
			get
			{
				return m_children;
			}
			set
			{
				// Only Children is notified. IsFolder, AllowDrop and the other derived flags
				// change silently, and the new children's Parent is not set here.
				if (m_children != value)
				{
					m_children = value;
					RaisePropertyChanged(nameof(Children));
				}
			}
		}

		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(global::System.String name)
		{
			// The event is raised on whichever thread sets the property.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
    }

    /// <summary>
    /// Only VideoId of this model is written to JSON, under its property name. FavoriteModel itself
    /// does not serialize ShareDatum.
    /// </summary>
    public class FavoriteShareDatumModel
    {
        /// <value>The title.</value>
        [JsonIgnore]
        public global::System.String Title
        {
            get;
            set;
        }

        public global::System.String VideoId { get; set; }

        /// <summary>
        /// Gets or sets the shar e_ URL.
        /// </summary>
        /// <value>The shar e_ URL.</value>
		[JsonIgnore]
		public global::System.String SHARE_URL
		{
			get;
			set;
		}

        /// <value>The type of the service.</value>
        [JsonIgnore]
        public global::rallaLio.Enums.ServicesEnum ServiceType
        {
            get;
            set;
        }
    }

}
