using System;
using System.IO;
using Windows.Storage;

namespace rallaLio.Services
{
    public static class FileService
    {
        /// <summary>
        /// The address of a picked file
        /// </summary>
        public static string UriGet(StorageFile file) => new Uri(file.Path).AbsoluteUri;
    }

    /// <summary>
    /// Reads the items of a favourites folder that name files of this computer
    /// </summary>
    public class ExtensionService
    {
        public record ExtensionFile(string Path);

        /// <summary>
        /// The local file that a favourite's text names, if it names one that exists
        /// </summary>
        public ExtensionFile ExtensionGet(string text) => File.Exists(text) ? new ExtensionFile(System.IO.Path.GetFullPath(text)) : null;

        /// <summary>
        /// An address for a path: a file address for a local path, the text itself otherwise
        /// </summary>
        public string PathGet(string path) => System.IO.Path.IsPathRooted(path) ? new Uri(path).AbsoluteUri : path;
    }
}
