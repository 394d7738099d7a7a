using System.Collections.Generic;

namespace rallaLio.Models
{
    /// <summary>
    /// The player's playlist file: the items saved from the player, and the groups of items that are locked
    /// </summary>
    public class PlaylistModel
    {
        public List<PlaylistItemModel> Playlist { get; set; }

        public PlaylistGroupsModel Model { get; set; }
    }

    public class PlaylistGroupsModel
    {
        public List<PlaylistGroupModel> Groups { get; set; } = new();
    }

    public class PlaylistGroupModel
    {
        public List<PlaylistItemModel> Items { get; set; } = new();
    }

    /// <summary>
    /// An item of the playlist, by the id of what it plays; a folder holds items of its own
    /// </summary>
    public class PlaylistItemModel
    {
        public string Id { get; set; }

        public List<PlaylistItemModel> Items { get; set; }
    }
}
