using Newtonsoft.Json;
using rallaLio.Enums;

namespace rallaLio.Models
{
    /// <summary>
    /// A shortcut of the app, as config/shortcut/{script}.json keeps it
    /// </summary>
    public partial class ExtensionModel
    {
        /// <value>The script the shortcut runs.</value>
        [JsonProperty("name")]
        public global::System.String Name { get; set; }

        /// <value>The keys that run the shortcut.</value>
        [JsonProperty("keys")]
        public global::System.String Keys { get; set; }

        /// <value>How many times the shortcut ran.</value>
        [JsonProperty("times")]
        public global::System.Int32 Times { get; set; }

        /// <value>The scheme.</value>
        [JsonProperty("schema")]
        public SchemeEnum Schema { get; set; }

        /// <value>The close tab button.</value>
        [JsonProperty("closeTab")]
        public global::System.String CloseTab { get; set; }

        /// <value>The transparency button.</value>
        [JsonProperty("transparency")]
        public global::System.String Transparency { get; set; }

        /// <value>The create window button.</value>
        [JsonProperty("createWindow")]
        public global::System.String CreateWindow { get; set; }

        /// <value>The full screen button.</value>
        [JsonProperty("fullScreen")]
        public global::System.String FullScreen { get; set; }

        /// <value>The reload button.</value>
        [JsonProperty("reload")]
        public global::System.String Reload { get; set; }
    }
}
