/*
 * Resolves a FavoriteModel for picked files by running GetStreamInfo on a worker thread with the
 * URL box text and the tree's selected favorite, returning null if nothing was picked or the
 * lookup failed or was cancelled.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using rallaLio.Enums;
using rallaLio.Models;
using Windows.Storage;

// Pour en savoir plus sur le modèle d’élément Page vierge, consultez la page https://go.microsoft.com/fwlink/?LinkId=234238

namespace rallaLio.Pages
{
    public sealed partial class RadioPageView : Page
    {
        private async Task<FavoriteModel> GetInfoStreamURL()
        {
            if (this.PickedFiles == null)
                return null;

            // Control values are read here on the UI thread before the worker starts, since WinUI
            // controls cannot be accessed from inside Task.Run.
            string url = this.UrlChannel.Text;
            FavoriteModel FavoriteModelResult = null;
            FavoriteModel selected = null;
            FavoriteModel selectedItem = this.TreeViewContainer.SelectedItem as FavoriteModel;
            if (selectedItem != null)
                selected = selectedItem;

            try
            {
                await Task.Run(new Action(() =>
                {
                    FavoriteModelResult = this.GetStreamInfo(url, selected);
                }), this.CancelToken.Token);
            }
            catch (Exception)
            {
                // A cancelled CancelToken or any exception from GetStreamInfo yields null, which
                // Edit_Stream treats as nothing to save.
                FavoriteModelResult = null;
            }

            return FavoriteModelResult;
        }
    }
}
