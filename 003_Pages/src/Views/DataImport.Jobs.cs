using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using rallaLio.Models;
using rallaLio.Services;
using Windows.Storage.Pickers;

namespace rallaLio.Views
{
    public sealed partial class DataImport
    {
        /// <summary>
        /// Lets the user pick a favourites file (json) and imports it
        /// </summary>
        private async Task ShowJobsAsync()
        {
            // In a desktop app the picker needs the main window's handle before it is shown, or
            // PickSingleFileAsync throws.
            var picker = new FileOpenPicker();
            picker.FileTypeFilter.Add(".json");
            WinRT.Interop.InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow));

            var file = await picker.PickSingleFileAsync();
            // A cancelled pick gives null: nothing is imported and the status text is left as it
            // was.
            if (file == null) return;

            int count = await ImportAsync(file.Path);
            StatusText.Text = $"{count}";
        }

        /// <summary>
        /// Adds the favourites of a file to the favourites, leaving out those with a URL already kept; returns how many were added
        /// </summary>
        public static async Task<int> ImportAsync(string path)
        {
            // A file holding JSON null gives an empty list and adds nothing. Each URL is checked
            // against the collection as it grows, so of two entries with one URL in a file only
            // the first is added. Favourites with a null URL are always added.
            var favorites = JsonConvert.DeserializeObject<List<FavoriteModel>>(await File.ReadAllTextAsync(path)) ?? new List<FavoriteModel>();
            int count = 0;
            foreach (FavoriteModel favorite in favorites)
            {
                if (favorite.URL != null && ApplicationService.FavoriteCollection.Any(kept => kept.URL == favorite.URL))
                    continue;

                ApplicationService.FavoriteCollection.Add(favorite);
                count++;
            }
            return count;
        }
    }
}
