using System;
using System.Linq;
using rallaLio.Services;

namespace rallaLio.Classes
{
    public static class VideoService
    {
        /// <summary>
        /// Tells (true or false) whether the video is one of a series: an item of a favourites folder
        /// </summary>
        public static void CheckSeries(string id, Action<object> done)
        {
            done(ApplicationService.FavoriteCollection?.Any(favorite => favorite.IsFolder && favorite.Children.Any(item => item.VideoUrlId == id)) ?? false);
        }
    }
}
