using System;
using System.Collections.ObjectModel;
using rallaLio.Models;
using rallaLio.Services;

namespace rallaLio.DataTemplates
{
    /// <summary>
    /// What the stream editor tells the view that shows it: embed mode, a stream saved, the editor closed
    /// </summary>
    public class MainEvent
    {
        public event Action<bool> EmbedModeChanged;

        public event Action RadioPageClosed;

        public void SetEmbedMode(bool isEmbedMode) => EmbedModeChanged?.Invoke(isEmbedMode);

        /// <summary>
        /// Keeps the stream in the favourites: in its folder, or at the top
        /// </summary>
        public void SaveStream(FavoriteModel favorite)
        {
            ObservableCollection<FavoriteModel> favorites = favorite.Parent?.Children ?? ApplicationService.FavoriteCollection;
            if (!favorites.Contains(favorite))
                favorites.Add(favorite);
        }

        public void CloseRadioPage() => RadioPageClosed?.Invoke();
    }
}
