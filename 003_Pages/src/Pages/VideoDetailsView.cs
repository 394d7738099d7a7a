using System.Linq;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Services;

namespace rallaLio.Pages
{
    /// <summary>
    /// The details of the video a player page plays, as the recents and favourites know it
    /// </summary>
    public sealed class VideoDetailsView : ContentControl
    {
        public void Load(string id)
        {
            var item = ApplicationService.Recents?.FirstOrDefault(recent => recent.VideoUrlId == id) ?? ApplicationService.FavoriteCollection?.FirstOrDefault(favorite => favorite.VideoUrlId == id);
            Content = item is null ? null : $"{item.Title}\n{item.URL}";
        }
    }
}
