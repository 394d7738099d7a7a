using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Linq;
using rallaLio.Enums;
using rallaLio.ExtensionMethods;
using rallaLio.Helpers;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Utils;

namespace dorvaTor {
    public sealed partial class MainWindow {

        /// <summary>
        /// Shortens the titles the player pages show
        /// </summary>
        public TextHelper TextHelper { get; } = new TextHelper();

        /// <summary>
        /// The videos played, kept in the recents
        /// </summary>
        public PlayerHistory History { get; } = new PlayerHistory();

        /// <summary>
        /// The item of an address, as the recents know it, ready to play
        /// </summary>
        public VideoMetadataModel GetVideoMetadata(string url) {
            FavoriteModel recent = ApplicationService.Recents?.FirstOrDefault(item => item.URL == url);

            return new VideoMetadataModel {
                ID = url.GetPlaylistIdFromFullUrl(),
                App = recent?.Title ?? url,
                Status = StatusEnum.Ready,
                VideoResourceUri = new[] { url },
                AudioResourceUri = new string[0],
                VideoItemChannel = new ServiceDatumModel(recent?.ServiceType ?? ServiceUtil.Type(url), FileEnum.Link, url, url, url),
            };
        }

        /// <summary>
        /// Shows the image behind the main window's content
        /// </summary>
        public void SetPreviewImage(Uri image) {
            ContentGrid.Background = new ImageBrush { ImageSource = new BitmapImage(image), Stretch = Stretch.UniformToFill };
        }
    }
}
