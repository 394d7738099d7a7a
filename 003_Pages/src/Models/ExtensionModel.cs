using Newtonsoft.Json;
using System;

namespace rallaLio.Models
{
    public partial class ExtensionModel
    {
        /// <value>The default URL.</value>
        public global::System.String defaultUrl { get; set; }
		/// <value>The page URL.</value>
		[JsonProperty("pageUrl")]
		public global::System.String PageUrl
		{
			// Apply fills this with the applied address only while it is still null.
			get;
			set;
		}

        /// <value>The slider.</value>
        [JsonProperty("slider")]
        public global::System.String[] Slider
        {
            get;
            set;
        }

        /// <value>The type.</value>
        [JsonProperty("type")]
        public global::System.String Type
        {
            // Apply copies this into the channel's Extension.
            get;
            set;
        }

        /// <value>The property.</value>
        [JsonProperty("property")]
        public global::rallaLio.Models.ExtensionPropertyModel Property
        {
            // This may be null when the JSON has no "property". Apply reads every field through it
            // with ?., leaving them null.
            get;
            set;
        }

    }

    public partial class ExtensionPropertyModel
    {
        /// <summary>
        /// Gets or sets the page title.
        /// </summary>
        /// <value>The page title.</value>
		[JsonProperty("pageTitle")]
		public global::System.String PageTitle
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the source URL.
        /// </summary>
        /// <value>The source URL.</value>
		[JsonProperty("sourceUrl")]
		public global::System.String SourceUrl
		{
			get;
			set;
		}

        /// <value>The agent.</value>
        [JsonProperty("agent")]
        public global::System.String Agent
        {
            get;
            set;
        }

    }

}
