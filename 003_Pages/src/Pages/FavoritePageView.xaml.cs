/*
 * Displays the favourites tree bound to the shared application collection and lets the user open,
 * multi-select, search, drag and drop entries, and act on them from a context menu. The
 * constructor publishes the instance through a static field and subscribes to the command bar
 * control's button event. A right-tap stores the flyout it builds for the tapped item, and
 * OnCommandButtonClicked later reads that flyout's target to learn which favourite the command
 * applies to. Search replaces the tree's ItemsSource with a flattened, filtered copy, and
 * ResetSearch puts the bound collection back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using rallaLio.Controls;
using rallaLio.Helpers;
using rallaLio.Utils;

namespace rallaLio.Pages;

public sealed partial class FavoritePageView : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Assigned in every constructor call, so it refers to the most recently created page.
    /// </summary>
    public static FavoritePageView Current;

    public event PropertyChangedEventHandler PropertyChanged;

    public ObservableCollection<Models.FavoriteModel> DataSource { get; set; }

    private CommandBarControl CommandBarControl { get; set; }
    private CommandBarFlyout CurrentCommandBarFlyout { get; set; }
    private readonly Models.FavoriteAddModel debouncer;
    /// <summary>
    /// Counts checkboxes toggled with Control held; a plain tap resets it to zero and clears the
    /// tree's selection.
    /// </summary>
    public int SelectedCount;

    public FavoritePageView()
    {
        InitializeComponent();
        Current = this;
        DataSource = Services.ApplicationService.FavoriteCollection;
        debouncer = new Models.FavoriteAddModel();
        CommandBarControl = new CommandBarControl();
        CommandBarControl.CommandButtonClicked += OnCommandButtonClicked;
    }

    /// <summary>
    /// Shows the favourites loaded from the saved file
    /// </summary>
    public void Config(ObservableCollection<Models.FavoriteModel> favorites)
    {
        // The shared collection is replaced first so other readers of it see the instance the page
        // binds to, then the change notification refreshes bindings on DataSource.
        Services.ApplicationService.FavoriteCollection = favorites;
        DataSource = favorites;
        OnPropertyChanged(nameof(DataSource));
    }

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #region Selecting

    private async void OnTreeViewItemTapped(object sender, TappedRoutedEventArgs e)
    {
        var treeViewItem = sender as TreeViewItem;
        if (treeViewItem == null) return;

        var checkBox = VisualTreeUtil.FindChild<CheckBox>(treeViewItem, "CheckBoxElement");
        // With Control held, the tap only flips the checkbox and adjusts the count, then returns
        // without opening anything; for example, an unchecked box becomes checked and the count
        // goes from 0 to 1.
        if (checkBox != null && ShortcutsUtil.IsKeyDown(Windows.System.VirtualKey.Control))
        {
            var isChecked = checkBox.IsChecked.GetValueOrDefault();
            checkBox.IsChecked = !isChecked;

            if (isChecked)
                this.SelectedCount--;
            else
                this.SelectedCount++;
            return;
        }

        if (this.SelectedCount > 0)
        {
            treeView.SelectedItems.Clear();
            this.SelectedCount = 0;
        }

        // A tap on a folder toggles its selection instead of opening it.
        if (((Models.FavoriteModel)treeViewItem.DataContext).IsFolder)
        {
            treeViewItem.IsSelected = !treeViewItem.IsSelected;
            return;
        }

        var favoriteModelItem = (Models.FavoriteModel)treeViewItem.DataContext;
        if (favoriteModelItem == null) return;

        // The item is opened with a theme built from its parent folder and itself.
        await new FavoriteHelper(Themes.FromFolder(favoriteModelItem?.Parent, favoriteModelItem)).TrackFavoriteAsync(favoriteModelItem, null);
    }

    #endregion

    private void OnTreeViewItemRightTapped(object sender, RightTappedRoutedEventArgs e)
    {
        UIElement tag = sender as UIElement;
        // The flyout is kept in CurrentCommandBarFlyout as well, because the command handler reads
        // its Target's DataContext to find the favourite.
        treeView.ContextFlyout = CurrentCommandBarFlyout = CommandBarControl.GetCommandBarFavoriteFlyout((sender as FrameworkElement)?.DataContext);
        if (treeView.ContextFlyout == null || tag == null) return;
        try
        {
            treeView.ContextFlyout.ShowAt(tag, new FlyoutShowOptions() { Position = e.GetPosition(tag), ShowMode = FlyoutShowMode.Transient });
        }
        catch (Exception ex)
        {
            // A failure while showing the flyout is tracked and not rethrown.
            ex.TrackException();
        }
    }

    #region Search

    private void ResetSearch()
    {
        treeView.ItemsSource = this.DataSource;
    }

    private void OnSearchTextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        IEnumerable<Models.FavoriteModel> results = Search(sender.Text);
        // A new collection is built on every text change, so the tree never shows DataSource
        // itself while a query is active.
        treeView.ItemsSource = new ObservableCollection<Models.FavoriteModel>(results);
    }

    private IEnumerable<Models.FavoriteModel> Search(string query)
    {
        if (string.IsNullOrWhiteSpace(query))
            return this.DataSource;

        // The delegate is declared as null first so that the lambda can refer to itself
        // recursively.
        Func<Models.FavoriteModel, IEnumerable<Models.FavoriteModel>> flatten = null;
        // Depth-first flattening that yields children before their parent; a folder A holding b
        // gives b, then A.
        flatten = o => o.Children != null ?
                                            o.Children.Cast<Models.FavoriteModel>()
                                                   .SelectMany(flatten)
                                                   .Concat(new[] { o }) : new[] { o };

        // Matching ignores case by lowercasing both sides, and items whose Title is null never
        // match.
        return this.DataSource.SelectMany(flatten)
                            .Where(favoriteModelItem => favoriteModelItem.Title?.ToLowerInvariant()?.Contains(query.ToLowerInvariant()) ?? false);
    }

    #endregion

    #region Favoriting

    public async Task OnSaveFavorite(Models.FavoriteModel favoriteItem, string tag)
    {
        // The static IsOpen flag lets only one favourite dialog open at a time; a second call made
        // while a dialog is showing returns at once.
        if (Views.Dialogs.FavoriteDialog.IsOpen)
            return;

        Views.Dialogs.FavoriteDialog.IsOpen = true;
        await new Views.Dialogs.FavoriteDialog(favoriteItem, tag).ShowAsync();
        Views.Dialogs.FavoriteDialog.IsOpen = false;
    }

    /// <summary>
    /// The favourite's flyout: watch later enqueues it, a folder or a new playlist saves it through the favourite dialog
    /// </summary>
    private async void OnCommandButtonClicked(object sender, EventArgs e)
    {
        // The target is read before Hide so the favourite is captured from the flyout that was
        // shown.
        var favoriteItem = CurrentCommandBarFlyout?.Target?.DataContext as Models.FavoriteModel;
        CurrentCommandBarFlyout?.Hide();

        // The button is identified by comparing its Tag with the localized "Watch_Later" string;
        // any other button saves through the dialog.
        if ((sender as AppBarButton)?.Tag as string == StringResourceUtility.GetString("Watch_Later"))
            await EnqueueFavoriteAsync(favoriteItem);
        else
            await OnSaveFavorite(favoriteItem, uPlayer.ConstantObj.LIBRARY_FILE_ADD);
    }

    private async Task PlayFavoriteAsync(Models.FavoriteModel favoriteItem)
    {
        if (favoriteItem == null)
            return;

        await new FavoriteHelper(Themes.FromFolder(favoriteItem.Parent, favoriteItem)).TrackFavoriteAsync(favoriteItem, null);
    }

    private async Task EnqueueFavoriteAsync(Models.FavoriteModel favoriteItem)
    {
        if (favoriteItem == null)
            return;

        // Enqueueing passes no theme and uses the one-argument overload, unlike opening an item.
        await new FavoriteHelper(null).TrackFavoriteAsync(favoriteItem);
    }

    private async void OnDrop(object sender, DragEventArgs e)
    {
        await debouncer.HandleDropAsync(e);
    }

    /// <summary>
    /// The first dragged item is stored in the package properties under the event-args type name.
    /// </summary>
    private void OnDragItemsStarting(TreeView sender, TreeViewDragItemsStartingEventArgs e) => e.Data.Properties.Add(nameof(TreeViewDragItemsStartingEventArgs), e.Items.FirstOrDefault());

    #endregion Favoriting

    private void OnDragOver(object sender, DragEventArgs e)
    {
        // Any dragged content is accepted as a copy.
        e.AcceptedOperation = Windows.ApplicationModel.DataTransfer.DataPackageOperation.Copy;
    }

    private void OnDropCompleted(UIElement sender, DropCompletedEventArgs e)
    {
        // Completing a drop turns off the application's loader indicator.
        Services.ApplicationService.Loader.IsActive = false;
    }
}
