using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Linq;
using rallaLio;
using rallaLio.Enums;
using rallaLio.ExtensionMethods;
using rallaLio.Extensions;
using rallaLio.Helpers;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Utils;
using Windows.System;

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
            // Recents may be null or hold no item with this exact URL. The title then falls back
            // to the URL, and the service type is worked out from the URL.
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
        /// The main window's keys, for the views that keep the keyboard (a web view): space plays or pauses the player
        /// </summary>
        public static void Window_KeyDown(object sender, KeyRoutedEventArgs e) {
            // This is static so views that keep the keyboard can attach it without a window
            // reference. Only Space is acted on, and the event is not marked handled.
            if (e.Key == VirtualKey.Space && App.MainWindow is MainWindow window)
                window.CurrentControllerPage?.ExecuteMediaPlayerActions(MediaActions.PlayPause);
        }

        public static void Log(string message) {
            // Every message goes out at error level.
            ApplicationService.log.LogError(message);
        }

        /// <summary>
        /// Shows the image behind the main window's content
        /// </summary>
        public void SetPreviewImage(Uri image) {
            // UniformToFill fills the grid while keeping the aspect ratio, cropping whatever
            // overflows.
            ContentGrid.Background = new ImageBrush { ImageSource = new BitmapImage(image), Stretch = Stretch.UniformToFill };
        }
    }
}
