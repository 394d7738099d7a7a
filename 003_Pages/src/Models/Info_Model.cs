using System;
using rallaLio.Enums;

namespace rallaLio.Models
{
    /// <summary>
    /// Has no JSON attributes, so a serializer would use these property names exactly as written.
    /// Every string starts out null.
    /// </summary>
    public class InfoModel
	{
		/// <summary>
		/// Gets or sets the page url_ filtred.
		/// </summary>
		/// <value>The page url_ filtred.</value>
		public global::System.String PageUrl_FILTRED { get; set; }
		/// <value>The title.</value>
		public global::System.String TITLE
		{
			get;
			set;
		}

        /// <value>The useragent.</value>
        public global::System.String USERAGENT
        {
            get;
            set;
        }

		/// <value>The default url.</value>
		public global::System.String DEFAULT_URL
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the source url.
        /// </summary>
        /// <value>The source url.</value>
        public global::System.String SOURCE_URL
        {
            get;
            set;
        }

		/// <value>The icon.</value>
		public global::System.String ICON
		{
			get;
			set;
		}

        /// <value>The scheme.</value>
        public global::rallaLio.Enums.SchemeEnum SCHEME
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extension datum.
        /// </summary>
        /// <value>The extension datum.</value>
        public global::rallaLio.Models.ExtensionModel ExtensionDatum
        {
            get;
            set;
        }
    }
}
