using System;
using System.Linq;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Services;

namespace rallaLio.Models
{
    /// <summary>
    /// Imports a playlist into the favourites: the folder of its id, whose videos of the same id and address it replaces
    /// </summary>
    internal class PlaylistImporter
    {
        public Task ImportAndReplacePlaylist(PlaylistImportData data, ServicesEnum service, string videoUrlId, string url)
        {
            // Only top-level favourites are searched for a folder with this id.
            FavoriteModel folder = ApplicationService.FavoriteCollection.FirstOrDefault(favorite => favorite.IsFolder && favorite.PlaylistId == data.FolderName);
            if (folder == null)
            {
                // A new folder is titled with its id.
                folder = new FavoriteModel { Title = data.FolderName, PlaylistId = data.FolderName, Date = DateTime.Now, Children = new() };
                ApplicationService.FavoriteCollection.Add(folder);
            }

            // Copying to a list first lets the matches be removed without changing the collection
            // while it is enumerated.
            foreach (FavoriteModel old in folder.Children.Where(favorite => favorite.VideoUrlId == videoUrlId && favorite.ORIGIN_URL == url).ToList())
                folder.Children.Remove(old);

            foreach (string address in data.Urls)
            {
                // Parent is set here because these entries never go through deserialization. The
                // title is the origin URL.
                folder.Children.Add(new FavoriteModel { Title = url, URL = address, ORIGIN_URL = url, ServiceType = service, VideoUrlId = videoUrlId, Date = DateTime.Now, Parent = folder });
            }

            // All work is synchronous, so a completed task is returned.
            return Task.CompletedTask;
        }
    }
}
