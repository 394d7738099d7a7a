using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Storage;

namespace rallaLio
{
    public partial class FilePickerHelper
    {
        /// <summary>The subscriptions file of a YouTube export (Google Takeout: subscriptions.csv)</summary>
        public Task<IReadOnlyList<StorageFile>> PickYoutubeFilesAsync() => PickFilesAsync(".csv");

        /// <summary>A Twitch follows file (json)</summary>
        public Task<IReadOnlyList<StorageFile>> PickTwitchFilesAsync() => PickFilesAsync(".json");

        /// <summary>A Dailymotion following list (text, one channel a line)</summary>
        public Task<IReadOnlyList<StorageFile>> PickDailymotionFilesAsync() => PickFilesAsync(".txt");
    }
}
