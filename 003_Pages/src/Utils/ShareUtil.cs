using System;
using System.Threading.Tasks;
using rallaLio.Models;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;

namespace rallaLio.Utils
{
    public static class ShareUtil
    {
        /// <summary>
        /// Shares the item's address: each share target gets it on the clipboard
        /// </summary>
        public static IAsyncAction Share(FavoriteShareDatumModel model, string target)
        {
            DataPackage package = new DataPackage();
            package.SetText(model.SHARE_URL);
            Clipboard.SetContent(package);
            return Task.CompletedTask.AsAsyncAction();
        }
    }
}
