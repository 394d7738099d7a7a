using System;
using System.Linq;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;

namespace rallaLio.Helpers
{
    /// <summary>
    /// The videos the player played: the recents, which the history page shows
    /// </summary>
    public class PlayerHistory
    {
        /// <summary>
        /// Keeps the item first in the recents
        /// </summary>
        public void Add(VideoMetadataModel metadata)
        {
            string url = metadata.VideoItemChannel?.Source ?? metadata.VideoResourceUri?.FirstOrDefault();
            ApplicationService.Recents?.Insert(0, new FavoriteModel { Title = metadata.App, URL = url, ORIGIN_URL = url, ServiceType = metadata.VideoItemChannel?.Service ?? ServicesEnum.URL, VideoUrlId = metadata.ID, Date = DateTime.Now });
        }

        /// <summary>
        /// Dates the item's recent now and moves it first, which saves the recents
        /// </summary>
        public void SaveProgress(string id)
        {
            FavoriteModel recent = ApplicationService.Recents?.FirstOrDefault(item => item.VideoUrlId == id);
            if (recent is null)
                return;

            recent.Date = DateTime.Now;
            ApplicationService.Recents.Move(ApplicationService.Recents.IndexOf(recent), 0);
        }
    }

    /// <summary>
    /// The text helpers of the player pages
    /// </summary>
    public class TextHelper
    {
        public string Truncate(string text, int length)
        {
            return text is null || text.Length <= length ? text : text.Substring(0, length - 1) + "…";
        }
    }
}
