/*
 * Shows a searchable list of radio stations that can be narrowed to one country and one genre and
 * loads more stations as the list scrolls. The Loaded handler runs once: it waits for Info to
 * initialize, fills the two filter combo boxes and starts the first search. Keyword submits, combo
 * selections and edits to the filter list all go through Search. Search rebuilds the station
 * collection and guards against re-entry with a flag, so its own filter edits start no second
 * search. A right-tap on a station opens a flyout of command buttons whose Tag strings
 * Button_Click dispatches on.
 */
using System;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using rallaLio.Collections;
using rallaLio.Controls;
using rallaLio.DataTemplates;
using rallaLio.Enums;
using rallaLio.Helpers;
using rallaLio.Models;
using rallaLio.Navigation;
using rallaLio.Providers;
using rallaLio.Services;
using rallaLio.Utils;

namespace rallaLio.Pages;

public sealed partial class RadioPageView : Page, IDisposable
{
    #region Fields

    /// <summary>
    /// Supplies InitializeAsync and GetMedia, which turns a station into the media value used for
    /// favourites and item actions.
    /// </summary>
    private readonly NavigationInfo Info;

    /// <summary>
    /// Stops the Loaded handler from initializing and searching again if the page raises Loaded
    /// more than once.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// True only while Search runs; the keyword and collection-changed handlers skip their work
    /// while it is set, since Search itself edits SelectedFilters.
    /// </summary>
    private bool _isSearchMode;

    private ObservableCollection<RadioFilterModel> _SelectedFilters;
    private string CurrentKeyWord;

    private string[] CountryFilters;
    private string[] GenreFilters;

    private CommandBarControl _CommandBarControl;
    private CommandBarFlyout _CurrentCommandBarFlyout;
    private IncrementalLoadingCollection<RadioSource, RadioModel> _IncrementalLoadingCollection;

    private string NextPageToken;

    #endregion

    #region Properties

    /// <summary>
    /// This setter and the ones below store a new empty instance when given null.
    /// </summary>
    private ObservableCollection<RadioFilterModel> SelectedFilters
    {
        get { return _SelectedFilters; }
        set { _SelectedFilters = value ?? new ObservableCollection<RadioFilterModel>(); }
    }

    private CommandBarControl CommandBarControl
    {
        get { return _CommandBarControl; }
        set { _CommandBarControl = value ?? new CommandBarControl(); }
    }

    private CommandBarFlyout CurrentCommandBarFlyout
    {
        get { return _CurrentCommandBarFlyout; }
        set { _CurrentCommandBarFlyout = value ?? new CommandBarFlyout(); }
    }

    /// <summary>
    /// Search replaces this collection rather than clearing it, so the list view is always rebound
    /// to a fresh one.
    /// </summary>
    public IncrementalLoadingCollection<RadioSource, RadioModel> LoadingCollection
    {
        get { return _IncrementalLoadingCollection; }
        private set { _IncrementalLoadingCollection = value ?? new IncrementalLoadingCollection<RadioSource, RadioModel>(); }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Passes default arguments, including the mode string "new", to another constructor overload.
    /// </summary>
    public RadioPageView() : this(null, null, null, "new", new MainView(), new CancellationTokenSource(), new MainEvent())
    {
    }

    #endregion

    /// <summary>
    /// The loader stays on until Refresh returns; Refresh only builds and binds the collection, and
    /// station pages are fetched later by the list.
    /// </summary>
    private async void RadiosPage_Loaded(object sender, RoutedEventArgs e)
    {
        if (!this.isInitialized)
        {
            ApplicationService.Loader.IsActive = true;

            await this.Info.InitializeAsync();

            this.CBCountries.ItemsSource = RadiosProvider.Countries;
            this.CBGenres.ItemsSource = RadiosProvider.Genres;
            this.isInitialized = true;
            this.Refresh();

            ApplicationService.Loader.IsActive = false;
        }
    }

    /// <summary>
    /// Marks the clicked station as a favourite from its media value, title and homepage.
    /// </summary>
    private async void CountriesButton_Click(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is RadioModel model)
            await new FavoriteHelper(null).TrackFavoriteAsync(this.Info.GetMedia(model), model.Title, model.Homepage);
    }

    /// <summary>
    /// Builds a new flyout on every right-tap, and only when the tapped element is bound to a
    /// station.
    /// </summary>
    private void LVRadios_RightTapped(object sender, RightTappedRoutedEventArgs e)
    {
        if (e.OriginalSource is FrameworkElement element && element.DataContext is RadioModel)
        {
            // the station's commands: listen, search the web, its homepage, keep it in the favourites
            this.CurrentCommandBarFlyout = new CommandBarFlyout();
            foreach (string command in new[] { LocalizedStringsProvider.CommandBarListen, LocalizedStringsProvider.CommandBarSearch, LocalizedStringsProvider.CommandBarDiscover, "AddPlayListFolder" })
            {
                // The Tag holds the command string that Button_Click switches on, and DataContext
                // carries the station to that handler.
                var button = new AppBarButton { Label = command == "AddPlayListFolder" ? "Add to favorites" : command, Tag = command, DataContext = element.DataContext };
                button.Click += Button_Click;
                this.CurrentCommandBarFlyout.SecondaryCommands.Add(button);
            }
            // Opens the flyout at the pointer position relative to the tapped element.
            this.CurrentCommandBarFlyout?.ShowAt(element, new FlyoutShowOptions { Position = e.GetPosition(element) });
        }
    }

    /// <summary>
    /// Runs the search again with the current filters and keyword.
    /// </summary>
    private void Refresh()
    {
        this.Search(new RadioSearch(this.SelectedFilters, this.CurrentKeyWord));
    }

    /// <summary>
    /// Uses the box text as the new keyword and keeps the current filters.
    /// </summary>
    private void TBlockKeyWord_QuerySubmitted(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs e)
    {
        if (!this._isSearchMode)
            this.Search(new RadioSearch(this.SelectedFilters, sender.Text));
    }

    /// <summary>
    /// Takes its command from the Tag and its station from the DataContext of either an
    /// AppBarButton or a MenuFlyoutItem; any other sender gives a null command and the method
    /// returns.
    /// </summary>
    private async void Button_Click(object sender, object args)
    {
        string command = null;
        RadioModel _model = null;

        if (sender is AppBarButton button)
        {
            _model = button.DataContext as RadioModel;
            command = (string)button.Tag;
        }
        else if (sender is MenuFlyoutItem menuFlyoutItem)
        {
            _model = menuFlyoutItem.DataContext as RadioModel;
            command = (string)menuFlyoutItem.Tag;
        }

        if (command is null)
            return;

        switch (command)
        {
            // The Countries and Genres commands only open the combo box; the selection then
            // reaches Filters_SelectionChanged.
            case LocalizedStringsProvider.CommandBarCountries:

                this.CBCountries.Focus(FocusState.Programmatic);
                this.CBCountries.IsDropDownOpen = true;

                break;

            case LocalizedStringsProvider.CommandBarGenres:

                this.CBGenres.Focus(FocusState.Programmatic);
                this.CBGenres.IsDropDownOpen = true;

                break;

            case LocalizedStringsProvider.CommandBarListen:

                await new FavoriteHelper(null).TrackFavoriteAsync(this.Info.GetMedia(_model), _model.Title, _model.Homepage);

                break;

            case LocalizedStringsProvider.CommandBarSearch:
                {
                    var title = _model.Title;

                    // The title is escaped and then appended to SearchUrl, so "Jazz FM" becomes
                    // "Jazz%20FM"; a null title gives an empty query.
                    await LauncherHelper.OpenUrlAsync(string.Concat(LocalizedStringsProvider.SearchUrl, Uri.EscapeDataString(title ?? string.Empty)));

                    break;
                }
            case LocalizedStringsProvider.CommandBarDiscover:

                if (_model is null)
                    return;

                await LauncherHelper.OpenUrlAsync(_model.Homepage);

                break;

            // Any other command is passed to ItemActionHelper together with the station's media
            // value and title.
            default:
                {
                    if (_model is null)
                        return;

                    var metadata = new FavoriteShareDatumModel()
                    {
                        Title = _model.Title,
                        SHARE_URL = this.Info.GetMedia(_model),
                        ServiceType = Enums.ServicesEnum.YOUTUBE
                    };

                    await ItemActionHelper.ExecuteAsync(metadata.SHARE_URL, command, metadata.Title);

                    break;
                }
        }
    }

    private void Filters_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Only the first newly selected item counts; CBCountries gives a Country filter and any
        // other sender a Genre filter.
        if (e.AddedItems.FirstOrDefault() is string category)
        {
            var filterType = sender == this.CBCountries ? FilterType.Country : FilterType.Genre;

            this.Search(new RadioSearch(new RadioFilterModel(filterType, category), this.CurrentKeyWord));
        }
    }

    private void LVFilters_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Removing the filter raises CollectionChanged, whose handler reruns the search if it is
        // attached.
        if (e.ClickedItem is RadioFilterModel filter)
            this.SelectedFilters.Remove(filter);
    }

    #region Favorites CollectionChanged

    private void SelectedFilters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (!this._isSearchMode)
            this.Refresh();
    }

    #endregion

    /// <summary>
    /// Returns at once on a null search or when called from inside another Search.
    /// </summary>
    private void Search(RadioSearch search)
    {
        if (search is null || this._isSearchMode)
            return;

        this._isSearchMode = true;

        // Keeps at most one filter per type: choosing Country "France" while Country "Italy" is
        // selected removes Italy and adds France, and a Genre filter stays. ToArray takes a copy
        // first, because removing items while the lazy Where query is enumerated would throw. A
        // filter that is already selected leaves the list unchanged.
        if (search.Filter is RadioFilterModel filter && !this.SelectedFilters.Contains(filter))
        {
            foreach (var _SelectedFilter in this.SelectedFilters.Where(f => f.FilterType == filter.FilterType).ToArray())
                this.SelectedFilters.Remove(_SelectedFilter);

            this.SelectedFilters.Add(filter);
        }

        this.CurrentKeyWord = search.KeyWord;

        // The source gets a new RadioSearch built from the full filter list and keyword. Binding
        // the collection as ItemsSource lets the list view request pages as it scrolls.
        this.LoadingCollection = new IncrementalLoadingCollection<RadioSource, RadioModel>(new RadioSource(new RadioSearch(this.SelectedFilters, this.CurrentKeyWord)));
        this.LVRadios.ItemsSource = this.LoadingCollection;

        this._isSearchMode = false;
    }
}
