using Authenticate.Enums;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Interfaces;

namespace rallaLio.Pages;

public sealed partial class MainPage
{
    public static MainPage Current { get; private set; }

    /// <summary>Keeps the icons of the sites that files come from</summary>
    public FavoritesManager FavoritesManager { get; } = new FavoritesManager();

    /// <summary>
    /// Enables and selects the item of a service while its page is pinned, or leaves it off
    /// </summary>
    private void UpdateServiceNavigation(DomainType domain, bool isPinned)
    {
        if (ApplicationNav.FindName("ServiceNavItem" + domain) is NavigationViewItem item)
        {
            item.IsEnabled = isPinned;
            item.IsSelected = isPinned;
        }
    }

    // the interface names the title first, the page the message first
    void uMainPageControl.handleInfoBar(string title, string message) => DispatcherQueue.TryEnqueue(() => handleInfoBar(message, title));
}
