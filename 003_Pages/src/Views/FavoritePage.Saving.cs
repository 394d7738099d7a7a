using System;
using Microsoft.UI.Xaml;
using rallaLio.Models;
using rallaLio.Services;

namespace rallaLio.uPages
{
    public sealed partial class FavoritePage
    {
        /// <summary>
        /// Whether a name is given; shows the error when not
        /// </summary>
        private bool IsInputValid()
        {
            bool valid = !string.IsNullOrWhiteSpace(NameTextBox.Text);
            NameTbError.Visibility = valid ? Visibility.Collapsed : Visibility.Visible;
            return valid;
        }

        /// <summary>
        /// A new favourite of the item under the name given, kept in the folder chosen or at the top
        /// </summary>
        private FavoriteModel CreateFavorite()
        {
            var folder = NamesTreeView.SelectedItem as FavoriteModel;
            var favorite = new FavoriteModel
            {
                Title = NameTextBox.Text.Trim(),
                URL = favoriteItem?.URL,
                ORIGIN_URL = favoriteItem?.ORIGIN_URL,
                ServiceType = favoriteItem?.ServiceType ?? default,
                IMAGE = favoriteItem?.IMAGE,
                Date = DateTime.Now,
                Parent = folder,
            };

            (folder?.Children ?? ApplicationService.FavoriteCollection).Add(favorite);
            return favorite;
        }

        /// <summary>
        /// The item renamed as given
        /// </summary>
        private FavoriteModel EditFavorite()
        {
            if (favoriteItem == null) return null;

            favoriteItem.Title = NameTextBox.Text.Trim();
            return favoriteItem;
        }
    }
}
