/*
 * Runs one history-menu action, chosen by its id string, on a video. The video is looked up in the
 * recents by URL, or built from the title when the URL is not there. Actions remove a pin or a
 * recent, play through FavoriteHelper, copy the video into the favourites, or write it to a file
 * in a rallaLio folder under Documents, overwriting any file of that name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using rallaLio.Helpers;
using rallaLio.Models;
using rallaLio.Services;

namespace rallaLio.Pages
{
    /// <summary>
    /// The actions of the history's menu on one video: remove, play, keep in the favourites, export
    /// </summary>
    public static class ItemActionHelper
    {
        /// <summary>
        /// Where the exports are written
        /// </summary>
        public static string ExportFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "rallaLio");

        /// <summary>
        /// Acts on the video of the recents at the address, or on the one of that title (a station)
        /// </summary>
        public static async Task ExecuteAsync(string url, string actionId, string title = null)
        {
            // With no recent at the URL and no title given, nothing is done. A built item is never
            // in the recents, so removing it changes nothing.
            FavoriteModel video = ApplicationService.Recents?.FirstOrDefault(item => item.URL == url) ?? (title is null ? null : new FavoriteModel { Title = title, URL = url, Date = DateTime.Now });
            if (video == null)
                return;

            // An action id that matches no case does nothing.
            switch (actionId)
            {
                case "RemovePin":
                    ApplicationService.PinnedChannels?.Remove(url);
                    break;
                case "Remove":
                case "RemoveFromDatabase":
                    ApplicationService.Recents.Remove(video);
                    break;
                case "PlaySelection":
                case "PlayMediaMenuButton":
                case "PlaySelectionMenuButton":
                    await new FavoriteHelper(null).TrackFavoriteAsync(url, video.Title, url);
                    break;
                case "AddPlayListFolder":
                    // A copy with no Parent goes at the top level of the favourites, and the
                    // recent itself stays.
                    ApplicationService.FavoriteCollection.Add(new FavoriteModel { Title = video.Title, URL = video.URL, ORIGIN_URL = video.ORIGIN_URL, ServiceType = video.ServiceType, IMAGE = video.IMAGE, Date = DateTime.Now });
                    break;
                case "ExportJSONCmd":
                case "ExportAppJSONCmd":
                    await ExportAsync(video, "json", JsonConvert.SerializeObject(video, Formatting.Indented));
                    break;
                case "ExportCSVCmd":
                    // Each field is quoted by Csv, and the date is written in the round-trip "O"
                    // form.
                    await ExportAsync(video, "csv", "Title,URL,Source,Service,Date\n" + string.Join(",", new[] { video.Title, video.URL, video.ORIGIN_URL, video.ServiceType.ToString(), video.Date.ToString("O") }.Select(Csv)) + "\n");
                    break;
                case "ExportTXTCmd":
                case "ExportGCodeCmd":
                case "ExportCookiesCmd":
                    await ExportAsync(video, "txt", $"{video.Title}\n{video.URL}\n");
                    break;
            }
        }

        /// <summary>
        /// Doubles inner quotes and wraps the value in quotes: a"b becomes "a""b", and null becomes
        /// "".
        /// </summary>
        private static string Csv(string value) => "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";

        private static async Task ExportAsync(FavoriteModel video, string extension, string content)
        {
            Directory.CreateDirectory(ExportFolder);
            // Drops each character not allowed in file names, so on Windows "a/b: c" becomes "ab
            // c".
            string name = string.Concat((video.Title ?? "video").Split(Path.GetInvalidFileNameChars()));
            await File.WriteAllTextAsync(Path.Combine(ExportFolder, $"{name}.{extension}"), content);
        }
    }
}
