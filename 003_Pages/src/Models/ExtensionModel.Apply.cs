using Newtonsoft.Json;
using rallaLio.Enums;

namespace rallaLio.Models
{
    public partial class ExtensionModel
    {
        /// <value>What the extension plays, once applied to an address.</value>
        [JsonIgnore]
        public ExtensionPayloadModel Payload
        {
            // This is not serialized. It exists only after Apply has run.
            get;
            set;
        }

        /// <summary>
        /// Applies the extension to an address: the page it opens there, and the item it plays
        /// </summary>
        public void Apply(global::System.String uri)
        {
            // An existing page URL is kept. Only a null one takes the address.
            PageUrl ??= uri;
            // Each call replaces the payload. With no Property, the title, thumbnail and agent are
            // null, and the single video address is null.
            Payload = new ExtensionPayloadModel
            {
                Metadata = new VideoMetadataModel
                {
                    App = Property?.PageTitle,
                    Thumbnail = Property?.Thumbnail,
                    UserAgent = Property?.Agent,
                    VideoResourceUri = new[] { Property?.SourceUrl },
                    AudioResourceUri = new global::System.String[0],
                    Status = StatusEnum.Ready,
                    VideoItemChannel = new ServiceDatumModel(ServicesEnum.EXTENSION, FileEnum.DIRECT, PageUrl, uri, Property?.SourceUrl) { Extension = Type }
                }
            };
        }
    }

    public partial class ExtensionPropertyModel
    {
        /// <value>The thumbnail.</value>
        [JsonProperty("thumbnail")]
        public global::System.String Thumbnail
        {
            get;
            set;
        }
    }

    public class ExtensionPayloadModel
    {
        /// <value>The item to play.</value>
        public VideoMetadataModel Metadata
        {
            get;
            set;
        }
    }
}
