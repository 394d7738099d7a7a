using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Models;

namespace rallaLio.Services
{
    /// <summary>
    /// The player's start-up tasks
    /// </summary>
    public static class GTaskService
    {
        /// <summary>
        /// Writes the empty playlist file that the players read (JsonService.LoadPlaylistModel)
        /// </summary>
        public static async Task InitializePlaylist()
        {
            await new StorageHelper().Save("config/playlist.json", new PlaylistModel { Playlist = new List<PlaylistItemModel>(), Model = new PlaylistGroupsModel() });
        }
    }
}
