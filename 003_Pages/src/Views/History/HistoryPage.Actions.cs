using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using rallaLio.Models;
using rallaLio.Services;

namespace rallaLio.Pages
{
    public sealed partial class HistoryPageView
    {
        public ObservableCollection<FavoriteModel> DataSource => ApplicationService.Recents;

        /// <summary>
        /// Pins the selected videos, so that removing all keeps them, or unpins them
        /// </summary>
        private void ChangePinnedState(bool isPinned)
        {
            ApplicationService.PinnedChannels ??= new HashSet<string>();
            foreach (FavoriteModel video in ListViewFavorites.SelectedItems.OfType<FavoriteModel>())
            {
                if (isPinned)
                    ApplicationService.PinnedChannels.Add(video.URL);
                else
                    ApplicationService.PinnedChannels.Remove(video.URL);
            }
        }

        /// <summary>
        /// Removes every video of the history but the pinned ones
        /// </summary>
        private void RemoveAll()
        {
            foreach (FavoriteModel video in DataSource.ToList())
            {
                if (ApplicationService.PinnedChannels?.Contains(video.URL) != true)
                    DataSource.Remove(video);
            }
        }
    }
}
