using Authenticate.Enums;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Extensions.Logging;
using rallaLio.Interfaces;

namespace rallaLio.Pages;

public sealed partial class MainPage
{
    /// <summary>
    /// Set by the constructor, so it holds the most recently constructed MainPage.
    /// </summary>
    public static MainPage Current { get; private set; }

    /// <summary>Keeps the icons of the sites that files come from</summary>
    public FavoritesManager FavoritesManager { get; } = new FavoritesManager();

    /// <summary>
    /// The Store licence of the add-ons, and the partner (Bright Data) session the partner check allows
    /// </summary>
    private async void LoadLicence()
    {
        // Exceptions are logged here because nothing can await this async void method to catch
        // them.
        try
        {
            var licence = new uPlayer.Subs.Dev();
            // The handler is attached before loading, so messages raised while the licence and
            // session load already reach handleSchemeAvailable.
            licence.BrightDataUpdateEventHandler += handleSchemeAvailable;
            await licence.LoadAppLicense();
            await licence.SetupBdSessionFromDependencyUpdater();
        }
        catch (System.Exception exception)
        {
            Services.ApplicationService.log.LogError(exception, "licence");
        }
    }

    /// <summary>
    /// Selects the item of a service while its page is pinned
    /// </summary>
    private void UpdateServiceNavigation(DomainType domain, bool isPinned)
    {
        // Depends on the "ServiceNavItem" + domain name given in ToggleServiceNavItem. A disabled
        // service has no such item and is skipped.
        if (ApplicationNav.FindName("ServiceNavItem" + domain) is NavigationViewItem item)
            item.IsSelected = isPinned;
    }

    /// <summary>
    /// Once the settings are loaded: the saved theme, and the start page chosen in the settings
    /// (Option1 … Option4: the pages of the menu, in their order)
    /// </summary>
    public void ApplySettings()
    {
        ChangeAppTheme = Services.ApplicationService.AppSettingModel?.Theme ?? Microsoft.UI.Xaml.ElementTheme.Default;

        NavigationViewItem[] pages = { WindowNavItem, RadioNavItem, FavoriteNavItem, HistoryNavItem };
        // A StartPage outside Option1…Option4, or a null one, gives -1 and no navigation. For
        // example, "Option3" gives index 2, which is FavoriteNavItem.
        int index = System.Array.IndexOf(new[] { "Option1", "Option2", "Option3", "Option4" }, Services.ApplicationService.AppSettingModel?.StartPage);
        if (index >= 0)
            NavigateTo(pages[index].Content.ToString(), pages[index], false);
    }

    /// <summary>
    /// A service's switch in the shortcuts tip shows or removes its item; switched off, its session is cleared
    /// </summary>
    private void ServiceToggle_Toggled(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        // Returns when the model already matches the switch. ToggleServiceNavItem inserts a new
        // item on every enabled call, so this guard keeps a service from getting two items.
        if (sender is not ToggleSwitch toggle || toggle.DataContext is not Models.ServicesAvailableModel service || service.IsEnabled == toggle.IsOn)
            return;

        service.IsEnabled = toggle.IsOn;
        ToggleServiceNavItem(service);
    }

    // the interface names the title first, the page the message first
    void uMainPageControl.handleInfoBar(string title, string message) => DispatcherQueue.TryEnqueue(() => handleInfoBar(message, title));
}
