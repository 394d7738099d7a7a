/*
 * Builds a page for adding or editing a favorite and reports the outcome to the owning control.
 * The constructor keeps the owner, the item and the window title, then fills the name box and a
 * tree of folder favorites. Every button and the folder check box share one click handler, which
 * picks its branch from the clicked control's text. Save runs only after validation passes, and it
 * uses the window title to choose between creating and editing a favorite.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Storage;
using Windows.Storage.Pickers;
using uPlayer;
using rallaLio.Interfaces.Controls;
using rallaLio.Models;
using rallaLio.Services;
using System.Linq;
using Microsoft.UI.Xaml.Data;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Input;
using Newtonsoft.Json.Linq;
using Windows.Storage.AccessCache;
using Windows.UI.Core;
using Windows.System;

namespace rallaLio.uPages
{
    public sealed partial class FavoritePage : Page
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FavoritePage"/> class.
        /// </summary>
        /// <param name="item">The favorite item.</param>
        /// <param name="windowTitle">The window title.</param>
        /// <param name="mainEvent">The main event handler.</param>
        public FavoritePage(FavoriteModel item, string windowTitle, uDepotControl mainEvent)
        {
            // This must run before NameTextBox and NamesTreeView are touched, because it creates
            // those controls.
            this.InitializeComponent();

            mainEventArgs = mainEvent;
            favoriteItem = item;
            subSelectName = windowTitle;

            // A null item leaves the name box empty.
            NameTextBox.Text = item?.Title ?? string.Empty;
            // Only folder entries are listed, and a null collection leaves the tree with no items.
            NamesTreeView.ItemsSource = ApplicationService.FavoriteCollection?.Where(favorite => favorite.IsFolder).ToList();
        }

        /// <summary>
        /// Handles the Click event of the buttons and the folder check box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private async void AddButton_Click(Object sender, RoutedEventArgs e)
        {
            // Each click is acted on only after a 500 ms pause.
            await Task.Delay(500);

            string current = null;
            bool isChecked = false;

            // The sender's Content text picks the action. For a button, isChecked stays false.
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                current = (string)checkBox.Content;
                isChecked = checkBox.IsChecked.GetValueOrDefault();
            }
            else
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    current = (string)btn.Content;
                }
            }

            // A control with no content does nothing.
            if (current == null) return;

            switch (current)
            {
                case ConstantObj.LIBRARY_FILE_FOLDER:
                    // The selection is cleared on both check and uncheck, so the tree never keeps
                    // a stale choice. The owner learns the new state.
                    NamesTreeView.SelectedItem = null;
                    TreeViewBorder.Visibility = isChecked ? Visibility.Visible : Visibility.Collapsed;
                    mainEventArgs.HandleShowFolders(isChecked);
                    break;

                case ConstantObj.LIBRARY_FILE_SAVE:
                    if (!IsInputValid()) return;

                    FavoriteModel newModel = null;

                    // If the window title matches neither the add text nor the edit text, newModel
                    // stays null and nothing is saved.
                    switch (subSelectName)
                    {
                        case ConstantObj.LIBRARY_FILE_ADD:
                            newModel = CreateFavorite();
                            break;

                        case ConstantObj.LIBRARY_FILE_EDIT:
                            newModel = EditFavorite();
                            break;
                    }

                    if (newModel == null) return;

                    mainEventArgs.OnSave(newModel);
                    break;

                case ConstantObj.LIBRARY_FILE_CANCEL:
                    mainEventArgs.OnCancel();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The main event arguments.
        /// </summary>
        private readonly uDepotControl mainEventArgs;

        /// <summary>
        /// The favorite model.
        /// </summary>
        private readonly FavoriteModel favoriteItem;

        /// <summary>
        /// The select name.
        /// </summary>
        private readonly string subSelectName;
    }
}
