using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace uPlayer.LatestLibrariesCheck
{
    public partial class FileDownloadManager
    {
        /// <summary>
        /// What getlink downloads, and the folder it is downloaded into
        /// </summary>
        private (Uri Link, string Folder) BuildDownloadLink(string link)
        {
            // The link is used as given; the folder is the one passed to the constructor.
            return (new Uri(link), dirS);
        }
    }
}

namespace uPlayer
{
    public static class GeneralDownload
    {
        /// <summary>
        /// Downloads the link into the folder, under the name its address ends with; gives the file's path
        /// </summary>
        public static async Task<string> DownloadLinkAsync((Uri Link, string Folder) download)
        {
            using HttpClient client = new HttpClient();
            byte[] content = await client.GetByteArrayAsync(download.Link);
            string name = Path.GetFileName(download.Link.LocalPath);
            // A path ending in a slash has an empty file name, so such files are saved as
            // "download". Existing files are overwritten.
            string path = Path.Combine(download.Folder, string.IsNullOrEmpty(name) ? "download" : name);
            // Does nothing if the folder already exists.
            Directory.CreateDirectory(download.Folder);
            await File.WriteAllBytesAsync(path, content);
            return path;
        }
    }
}
