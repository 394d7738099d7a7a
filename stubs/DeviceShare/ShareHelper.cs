// Stand-in for the devices that share files with the app (a device): compiled into 003_Pages.
// It reads a share address (rallalio-share://DEVICE/FILE); no device can be reached, so a file's address is never found.
using System;
using System.Threading.Tasks;

namespace rallaLio.Models
{
    internal static class ShareHelper
    {
        private const string Scheme = "rallalio-share";

        public static bool IsShareUrl(string url) => Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.Scheme == Scheme;

        public static string GetDeviceId(string url) => new Uri(url).Host;

        public static string GetFileName(string url) => Uri.UnescapeDataString(new Uri(url).AbsolutePath.Trim('/'));

        public static Task<string> GetUrlAsync(string deviceId, string fileName) => Task.FromResult<string>(null);
    }
}
