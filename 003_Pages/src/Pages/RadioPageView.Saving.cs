using System;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Models;

namespace rallaLio.Pages
{
    public sealed partial class RadioPageView
    {
        /// <summary>
        /// Whether a name and an address are given
        /// </summary>
        private bool CheckValidation()
        {
            // Whitespace-only text counts as missing.
            return !string.IsNullOrWhiteSpace(this.TextChannel.Text) && !string.IsNullOrWhiteSpace(this.UrlChannel.Text);
        }

        /// <summary>
        /// A new favourite of the stream, kept in the folder chosen or at the top
        /// </summary>
        private FavoriteModel CreateFavorite()
        {
            // Without a picked service the favourite is a radio; with no folder selected Parent is
            // null.
            return new FavoriteModel
            {
                Title = this.TextChannel.Text.Trim(),
                URL = this.UrlChannel.Text.Trim(),
                ServiceType = this.PickedService ?? Enums.ServicesEnum.RADIO,
                Date = DateTime.Now,
                Parent = this.TreeViewContainer.SelectedItem as FavoriteModel,
            };
        }

        /// <summary>
        /// The favourite edited: its name and address as given
        /// </summary>
        private FavoriteModel EditFavorite()
        {
            // Null when no favourite is being edited; callers then save nothing.
            if (this.FavoriteModel == null)
                return null;

            // Changes the edited instance itself; its service, date and parent stay as they were.
            this.FavoriteModel.Title = this.TextChannel.Text.Trim();
            this.FavoriteModel.URL = this.UrlChannel.Text.Trim();
            return this.FavoriteModel;
        }

        /// <summary>
        /// A folder of the picked streams (their paths, one a line), one favourite a stream under its file's name, kept in the folder selected
        /// </summary>
        private FavoriteModel GetStreamInfo(string url, FavoriteModel selected)
        {
            // With no picked service the folder title is empty, since a null nullable's ToString
            // gives "".
            var folder = new FavoriteModel
            {
                Title = this.PickedService.ToString(),
                ServiceType = this.PickedService ?? Enums.ServicesEnum.RADIO,
                Date = DateTime.Now,
                Parent = selected,
                Children = new ObservableCollection<FavoriteModel>(),
            };

            // Blank lines are skipped. E.g. "C:\a\x.mp3\r\nC:\b\y.ogg" gives two children titled
            // "x" and "y".
            foreach (string path in url.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                folder.Children.Add(new FavoriteModel { Title = Path.GetFileNameWithoutExtension(path), URL = path, ServiceType = folder.ServiceType, Date = DateTime.Now, Parent = folder });

            return folder;
        }

        /// <summary>
        /// Keeps the address typed over the picked files
        /// </summary>
        private void Url_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text that is not an absolute address leaves WebURL null.
            this.WebURL = Uri.TryCreate(this.UrlChannel.Text, UriKind.Absolute, out Uri uri) ? uri : null;
        }
    }
}
