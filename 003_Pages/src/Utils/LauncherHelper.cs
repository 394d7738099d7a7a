using System;
using System.Threading.Tasks;
using Windows.System;

namespace rallaLio.Utils
{
    public static class LauncherHelper
    {
        /// <summary>
        /// Opens the address in the user's browser, or the app it belongs to
        /// </summary>
        public static async Task<bool> OpenUrlAsync(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && await Launcher.LaunchUriAsync(uri);
        }
    }
}
