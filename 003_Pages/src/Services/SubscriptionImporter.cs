using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using rallaLio.Controllers;
using rallaLio.Enums;
using rallaLio.Models;
using Windows.Storage;

namespace rallaLio.Services
{
    /// <summary>
    /// Imports the channels a user follows on YouTube (Takeout subscriptions.csv), Twitch (json of follows)
    /// or Dailymotion (one channel a line) into a favourites folder of that service
    /// </summary>
    public class SubscriptionImporter
    {
        private readonly Uri _catalog;

        /// <summary>
        /// An importer of files, or of the catalog at the given address
        /// </summary>
        public SubscriptionImporter(Uri catalog)
        {
            _catalog = catalog;
        }

        public async Task<int> ImportFilesAsync(IReadOnlyList<StorageFile> files, FileEnum fileType, ServicesEnum serviceType)
        {
            int count = 0;
            foreach (StorageFile file in files)
                count += await ImportAsync(await File.ReadAllTextAsync(file.Path), serviceType);
            return count;
        }

        /// <summary>
        /// Imports the channels of the text (the catalog's when none is given); returns how many were added
        /// </summary>
        public async Task<int> ImportAsync(string text, ServicesEnum? serviceType)
        {
            text ??= await new WebRequestController().GetWebResponseAsync(_catalog.AbsoluteUri);
            if (string.IsNullOrWhiteSpace(text))
                return 0;

            string trimmed = text.TrimStart();
            IEnumerable<FavoriteModel> channels;
            if (trimmed.StartsWith("Channel Id", StringComparison.OrdinalIgnoreCase))
                channels = YoutubeChannels(text);
            else if (trimmed.StartsWith("[") || trimmed.StartsWith("{"))
                channels = TwitchChannels(trimmed);
            else
                channels = DailymotionChannels(text);

            int count = 0;
            foreach (FavoriteModel channel in channels)
            {
                FavoriteModel folder = Folder(serviceType ?? channel.ServiceType);
                if (folder.Children.Any(kept => kept.URL == channel.URL))
                    continue;

                channel.Parent = folder;
                folder.Children.Add(channel);
                count++;
            }
            return count;
        }

        private static FavoriteModel Folder(ServicesEnum service)
        {
            string title = service + " subscriptions";
            FavoriteModel folder = ApplicationService.FavoriteCollection.FirstOrDefault(favorite => favorite.IsFolder && favorite.Title == title);
            if (folder == null)
            {
                folder = new FavoriteModel { Title = title, ServiceType = service, Date = DateTime.Now, Children = new() };
                ApplicationService.FavoriteCollection.Add(folder);
            }
            return folder;
        }

        private static FavoriteModel Channel(string title, string url, ServicesEnum service)
            => new FavoriteModel { Title = title, URL = url, ORIGIN_URL = url, ServiceType = service, Date = DateTime.Now };

        // Channel Id,Channel Url,Channel Title
        private static IEnumerable<FavoriteModel> YoutubeChannels(string csv)
            => csv.Split('\n').Skip(1).Select(line => line.Trim().Split(',', 3)).Where(cells => cells.Length == 3 && cells[0].Length > 0)
                  .Select(cells => Channel(cells[2].Trim('"'), cells[1], ServicesEnum.YOUTUBE));

        // the follows of Helix: { "data": [ { "broadcaster_login", "broadcaster_name" } ] }, or their list
        private static IEnumerable<FavoriteModel> TwitchChannels(string json)
        {
            JToken root = JToken.Parse(json);
            JArray follows = root as JArray ?? root["data"] as JArray ?? new JArray();
            return follows.Select(follow => Channel((string)follow["broadcaster_name"] ?? (string)follow["broadcaster_login"], "https://www.twitch.tv/" + (string)follow["broadcaster_login"], ServicesEnum.TWITCH));
        }

        // one channel a line: its name or its address
        private static IEnumerable<FavoriteModel> DailymotionChannels(string text)
            => text.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0)
                   .Select(line => line.StartsWith("http") ? Channel(new Uri(line).AbsolutePath.Trim('/'), line, ServicesEnum.DAILYMOTION)
                                                            : Channel(line, "https://www.dailymotion.com/" + line, ServicesEnum.DAILYMOTION));
    }
}
