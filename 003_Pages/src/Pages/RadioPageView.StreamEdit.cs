/*
 * Handles the stream editor's buttons, its embed checkbox and its file-picking menu. Edit_Stream
 * acts on the sender's Tag: it toggles embed mode, saves, or cancels. A save builds a
 * FavoriteModel through CreateFavorite, EditFavorite or GetInfoStreamURL, chosen by editMode and
 * the picked files, then passes it to MainEvent.SaveStream. FilePickUp_Click fills PickedFiles and
 * PickedService from a service-specific picker and writes the files' paths and names into the URL
 * and name boxes. IsPickingFiles is shared between the two: while it is set, both a second pick
 * and Cancel are ignored.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.System;
using Windows.UI;
using Windows.UI.Text;
using rallaLio.DataTemplates;
using rallaLio.Enums;
using rallaLio.Models;

// Pour en savoir plus sur le modèle d’élément Page vierge, consultez la page https://go.microsoft.com/fwlink/?LinkId=234238

namespace rallaLio.Pages
{
    public sealed partial class RadioPageView : Page
    {
        private readonly MainEvent MainEvent;
        private readonly MainView MainView;
        private readonly FavoriteModel FavoriteModel;
        private readonly string editMode;
        private readonly CancellationTokenSource CancelToken;

        /// <summary>
        /// Set from the start of FilePickUp_Click until its text boxes are filled or cleared.
        /// </summary>
        private bool IsPickingFiles { get; set; }

        /// <summary>
        /// Set by FilePickUp_Click and null when the picker returned nothing; a save reads it to
        /// choose between EditFavorite and GetInfoStreamURL.
        /// </summary>
        private IReadOnlyList<StorageFile> PickedFiles;

        private Enums.ServicesEnum? PickedService;

        private Uri WebURL { get; set; }

        private Uri ORIGIN_URL { get; set; }

        private string Image { get; set; }

        private async void Edit_Stream(object _sender, RoutedEventArgs _e)
        {
            await Task.Delay(100);

            // A sender that is neither a CheckBox nor a Button, or that has no tag, leaves tag
            // null and nothing happens.
            string tag = null;
            bool isChecked = false;
            CheckBox checkBox = _sender as CheckBox;
            if (checkBox != null)
            {
                tag = (string)checkBox.Tag;
                // IsChecked is a nullable bool, so an indeterminate checkbox counts as unchecked.
                isChecked = checkBox.IsChecked == true;
            }
            else
            {
                Button button = _sender as Button;
                if (button != null)
                    tag = (string)button.Tag;
            }

            if (tag == null)
                return;

            try
            {
                if (tag == "EmbedMode")
                {
                    // Clearing the tree selection means a later GetInfoStreamURL passes no
                    // selected favorite to GetStreamInfo.
                    this.TreeViewContainer.SelectedItem = null;
                    this.EmbedContentSelector.Visibility = isChecked ? Visibility.Visible : Visibility.Collapsed;
                    this.MainEvent.SetEmbedMode(isChecked);
                }
                else if (tag == "Save")
                {
                    if (!this.CheckValidation())
                        return;

                    FavoriteModel favoriteModel = null;
                    this.ProgressEditRadio.IsActive = true;
                    string mode = this.editMode;

                    // Any editMode other than new, embed or edit leaves favoriteModel null, so
                    // nothing is saved.
                    if (mode == "new")
                    {
                        favoriteModel = this.CreateFavorite();
                    }
                    else if (mode == "embed" || mode == "edit")
                    {
                        // Example: with three picked files the result comes from resolving the URL
                        // box, while with exactly one file, or no pick at all, EditFavorite builds
                        // it.
                        if (this.PickedFiles != null && this.PickedFiles.Count != 1)
                            favoriteModel = await this.GetInfoStreamURL();
                        else
                            favoriteModel = this.EditFavorite();
                    }

                    this.ProgressEditRadio.IsActive = false;

                    // A null result ends the save without saving and leaves the page open.
                    if (favoriteModel == null)
                        return;

                    this.MainEvent.SaveStream(favoriteModel);
                }
                else if (tag == "Cancel")
                {
                    if (this.IsPickingFiles)
                        return;

                    this.MainEvent.CloseRadioPage();
                }
            }
            catch (Exception)
            {
                // Any exception from the branches above closes the page instead of escaping the
                // async void handler.
                this.MainEvent.CloseRadioPage();
            }
        }

        private async void FilePickUp_Click(object sender, RoutedEventArgs e)
        {
            MenuFlyoutItem menuItem = sender as MenuFlyoutItem;
            if (menuItem == null)
                return;

            // Re-entry is ignored so a second menu click cannot start a parallel picker while the
            // first is still awaited.
            if (this.IsPickingFiles)
                return;

            this.IsPickingFiles = true;
            this.PickedFiles = null;
            this.PickedService = null;
            this.WebURL = null;
            // The handlers are detached so the text written below does not trigger
            // Url_TextChanged; both exit paths attach them again.
            this.UrlChannel.TextChanged -= this.Url_TextChanged;
            this.TextChannel.TextChanged -= this.Url_TextChanged;
            var picker = this.MainView.FilePicker;
            string tag = (string)menuItem.Tag;

            if (tag == "nts")
            {
                this.PickedFiles = await picker.PickNtsFilesAsync();
                this.PickedService = Enums.ServicesEnum.NTS;
            }
            else if (tag == "somafm")
            {
                this.PickedFiles = await picker.PickSomaFmFilesAsync();
                this.PickedService = Enums.ServicesEnum.SomaFM;
            }
            else if (tag == "xiph")
            {
                this.PickedFiles = await picker.PickXiphFilesAsync();
                this.PickedService = Enums.ServicesEnum.XIPH;
            }

            // Null covers a cancelled pick and also an unrecognised tag, which never assigns
            // PickedFiles; both boxes are then cleared.
            if (this.PickedFiles == null)
            {
                this.UrlChannel.Text = string.Empty;
                this.TextChannel.Text = string.Empty;
                this.UrlChannel.TextChanged += this.Url_TextChanged;
                this.TextChannel.TextChanged += this.Url_TextChanged;
                this.IsPickingFiles = false;
                return;
            }

            StringBuilder paths = new StringBuilder();
            StringBuilder names = new StringBuilder();
            this.ProgressEditRadio.IsActive = true;

            // Path and DisplayName are read off the UI thread; the builders are only read after
            // the await completes.
            await Task.Run(new Action(() =>
            {
                foreach (StorageFile file in this.PickedFiles)
                {
                    paths.AppendLine(file.Path);
                    names.AppendLine(file.DisplayName);
                }
            }));

            this.ProgressEditRadio.IsActive = false;
            // Example: files at paths A and B give two lines, A then B, with only the final line
            // break trimmed.
            string urlText = paths.ToString().TrimEnd('\r', '\n');
            string nameText = names.ToString().TrimEnd('\r', '\n');
            this.UrlChannel.Text = urlText;
            this.TextChannel.Text = nameText;
            this.UrlChannel.TextChanged += this.Url_TextChanged;
            this.TextChannel.TextChanged += this.Url_TextChanged;
            this.IsPickingFiles = false;
        }
    }
}
