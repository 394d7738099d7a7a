using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace rallaLio.Models
{
    /// <summary>
    /// Filled by Newtonsoft.Json, which maps the snake_case keys through JsonProperty. A missing
    /// key leaves the default: null for Thumbnail, IframeId and Streams, and false for AllowResize.
    /// </summary>
    public class BloggerDatumModel
    {
        /// <value>The thumbnail.</value>
        [JsonProperty("thumbnail")]
        public global::System.Uri Thumbnail
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the iframe iD.
        /// </summary>
        /// <value>The iframe iD.</value>
		[JsonProperty("iframe_id")]
		public string IframeId
		{
			get;
			set;
		}

        /// <value>true if allow resize; otherwise, false.</value>
        [JsonProperty("allow_resize")]
        public bool AllowResize
        {
            get;
            set;
        }

        /// <value>The streams.</value>
        [JsonProperty("streams")]
        public global::System.Collections.Generic.List<BloggerModelStream> Streams
        {
            get;
            set;
        }

    }

    /// <summary>
    /// One playable stream. FormatId is kept as a string, so format ids are compared as text.
    /// </summary>
    public class BloggerModelStream
    {
        /// <value>The URL.</value>
        [JsonProperty("play_url")]
        public global::System.Uri PlayUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the format iD.
        /// </summary>
        /// <value>The format iD.</value>
		[JsonProperty("format_id")]
		public string FormatId
		{
			get;
			set;
		}

    }

}
