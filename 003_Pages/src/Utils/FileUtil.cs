/*
 * Sorts a URI into audio, video or YouTube by its path extension and address text. For
 * YouTube-hosted links it can download the page and pull a stream address out of it with a regular
 * expression. GetRadioStream is the entry for that second task: it checks the URI and its host
 * before GetStreamUrl makes the network call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using rallaLio.Enums;

namespace rallaLio.Utils
{
    public class FileUtil
    {
        // 音频文件后缀名列表
        private static readonly HashSet<string> AudioExtensions = new()
        {
            ".mp3", ".flac", ".json", ".wav", ".wma", ".ogg", ".m4a", ".aac"
        };

        // 视频文件后缀名列表
        private static readonly HashSet<string> VideoExtensions = new()
        {
            ".mp4", ".mkv", ".ts", ".avi", ".wmv", ".rm", ".rmvb", ".asf", ".divx", ".vob"
        };

        /// <summary>
        /// Only the decoded, lower-cased path is inspected, so the query string is ignored:
        /// "/Music/Song.MP3?x=1" yields ".mp3" and Audio. Extensions are checked before the YouTube
        /// test, so a YouTube address whose path ends in .mp4 counts as Video.
        /// </summary>
        public static FileEnum FileType(Uri uri)
        {
            var fileName = uri.AbsolutePath;

            fileName = WebUtility.UrlDecode(fileName);

            var normalizedPath = fileName.ToLower(CultureInfo.InvariantCulture);

            var extension = Path.GetExtension(normalizedPath);

            if (AudioExtensions.Contains(extension)) return FileEnum.Audio;

            if (VideoExtensions.Contains(extension)) return FileEnum.Video;

            // Matches anywhere in the whole URI string, query included, not just in the host.
            if (uri.ToString().Contains("youtu.be") || uri.ToString().Contains("youtube"))
                return FileEnum.Youtube;
            return FileEnum.NONE;
        }

        private static async Task<string> GetStreamUrl(string url)
        {
            url = new Uri(url).AbsoluteUri;

            using var client = new HttpClient();

            var page = await client.GetStringAsync(url);

            var pattern = "STREAM_URL_PATTERN";

            // Groups[0] is the whole match; when nothing matches, Value is an empty string rather
            // than null.
            var streamUrl = Regex.Match(page, pattern).Groups[0].Value;

            return streamUrl;
        }

        private static async Task<string> GetFileStream(string path)
        {
            string file = null;
            try
            {
                if (!File.Exists(path))
                    return file;

                using var f = File.OpenText(path);

                file = await f.ReadLineAsync();
                if (file is not { Length: > 0 })
                    return null;

                if (string.IsNullOrWhiteSpace(file))
                    return null;

                f.Close();
            }
            catch
            {
                return file;
            }

            return file;
        }

        public static async Task<string> GetRadioStream(string filePath)
        {
            string path = null;

            var uri = new Uri(filePath);

            if (!uri.IsWellFormedOriginalString())
            {
                return path;
            }

            var hosts = new[]
            {
                "youtube.com",
                "www.youtube.com",
                "youtu.be"
            };
            var host = uri.Host.ToLower();

            // Accepts the listed host itself or any subdomain of it: "m.youtube.com" passes
            // through ".youtube.com", while "notyoutube.com" does not.
            if (!Array.Exists(hosts, name => host == name || host.EndsWith("." + name)))
            {
                return path;
            }

            path = await GetStreamUrl(filePath);

            return path;
        }
    }
}
