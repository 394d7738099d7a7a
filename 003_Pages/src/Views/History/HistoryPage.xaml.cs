/*
 * Code-behind for a page that lists favorite items and sends toolbar, menu and list clicks to item
 * actions. One click handler reads an action id from the sender's Tag, and for buttons and menu
 * items also reads the bound item from its DataContext. It then switches on that id to toggle
 * pinning, toggle selection, clear everything, show the favorite dialog, open, copy, or hand off
 * to a shared action helper. Clicking a list entry tracks its URL the same way as the play action.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Controls;
using rallaLio.Helpers;
using rallaLio.Models;
using rallaLio.Utils;
using rallaLio.Views.Dialogs;

namespace rallaLio.Pages
{
    public sealed partial class HistoryPageView : Page
    {
        private CommandBarControl commandBarControl;
        private CommandBarFlyout currentCommandBarFlyout;
        /// <summary>
        /// Flipped on each ItemSelectionMode action; true selects every entry, false clears the
        /// selection.
        /// </summary>
        private bool isAllSelected;
        public int SelectedCount;

        public HistoryPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by AppBarButton, MenuFlyoutItem and AppBarToggleButton; the toggle button
        /// supplies only its checked state, never an item.
        /// </summary>
        private async void AppBarClickHandler(object sender, object e)
        {
            FavoriteModel SelectedVideo = null;
            string SelectedActionId = null;
            bool isPinned = false;

            if (sender is AppBarButton appBarButton)
            {
                SelectedVideo = (FavoriteModel)appBarButton.DataContext;
                SelectedActionId = (string)appBarButton.Tag;
            }
            else if (sender is MenuFlyoutItem menuFlyoutItem)
            {
                SelectedVideo = (FavoriteModel)menuFlyoutItem.DataContext;
                SelectedActionId = (string)menuFlyoutItem.Tag;
            }
            else if (sender is AppBarToggleButton appBarToggleButton)
            {
                // IsChecked is nullable, so an indeterminate state counts as unpinned.
                isPinned = appBarToggleButton.IsChecked ?? false;
                SelectedActionId = (string)appBarToggleButton.Tag;
            }

            // Any other sender type leaves the id null, so the click does nothing.
            if (SelectedActionId == null)
            {
                return;
            }

            switch (SelectedActionId)
            {
                case "AddPin":
                    ChangePinnedState(isPinned);
                    break;
                case "ItemSelectionMode":
                    isAllSelected = !isAllSelected;
                    if (isAllSelected)
                    {
                        ListViewFavorites.SelectAll();
                    }
                    else
                    {
                        ListViewFavorites.SelectedItems.Clear();
                    }
                    break;
                case "RemoveAll":
                    RemoveAll();
                    break;
                case "AddToFavorites":
                    // No null check here, so the dialog may receive a null item.
                    await OnSaveFavorite(SelectedVideo, SelectedActionId);
                    break;
                case "PlayMedia":
                    // Item actions return early when no item was bound, for example when the click
                    // came from the toggle button.
                    if (SelectedVideo == null)
                    {
                        return;
                    }
                    // Uri throws on a malformed URL; AbsoluteUri passes a normalized form of the
                    // address to the tracker.
                    await new FavoriteHelper(null).TrackFavoriteAsync(new Uri(SelectedVideo.URL).AbsoluteUri, null, null);
                    break;
                case "OpenLocation":
                    if (SelectedVideo == null)
                    {
                        return;
                    }
                    await LauncherHelper.OpenUrlAsync(SelectedVideo.URL);
                    break;
                case "CopyToClipboard":
                    if (SelectedVideo == null)
                    {
                        return;
                    }
                    ShortcutsUtil.CopyTitleToClipboard(SelectedVideo.Title);
                    break;
                case "ShareVideoURL":
                    if (SelectedVideo == null)
                    {
                        return;
                    }
                    ShortcutsUtil.CopyTitleToClipboard(SelectedVideo.URL);
                    break;
                // All these ids share one path: the helper gets the item's URL plus the id itself
                // and decides the behavior for each id.
                case "RemovePin":
                case "Remove":
                case "RemoveFromDatabase":
                case "PlaySelection":
                case "PlayMediaMenuButton":
                case "PlaySelectionMenuButton":
                case "AddPlayListFolder":
                case "ExportGCodeCmd":
                case "ExportJSONCmd":
                case "ExportCSVCmd":
                case "ExportTXTCmd":
                case "ExportCookiesCmd":
                case "ExportAppJSONCmd":
                    if (SelectedVideo == null)
                    {
                        return;
                    }
                    await ItemActionHelper.ExecuteAsync(SelectedVideo.URL, SelectedActionId);
                    break;
            }
        }

        private async void ListViewFavorites_ItemClicked(object sender, ItemClickEventArgs e)
        {
            if (e.ClickedItem is FavoriteModel vid)
            {
                await new FavoriteHelper(null).TrackFavoriteAsync(new Uri(vid.URL).AbsoluteUri, null, null);
            }
        }

        public async Task OnSaveFavorite(FavoriteModel favoriteItem, string tag)
        {
            if (FavoriteDialog.IsOpen)
            {
                return;
            }

            // The flag is set before awaiting and cleared after the dialog closes, so a second
            // request while it is open returns at the check above.
            FavoriteDialog.IsOpen = true;
            await new FavoriteDialog(favoriteItem, tag).ShowAsync();
            FavoriteDialog.IsOpen = false;
        }
    }
}
