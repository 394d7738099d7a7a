using Authenticate.Enums;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Controls;

namespace rallaLio.Pages.Subscribe;

/// <summary>
/// A service's subscriptions page: the service's account list, whose session the main page can clear.
/// </summary>
public class SubscribePageView : Page, ProviderType
{
    private readonly DomainType _domain;

    public SubscribePageView(DomainType domain)
    {
        _domain = domain;
        // The page has no markup of its own; its whole content is the list control for its
        // service.
        Content = new SubscribeListControl(domain);
    }

    public void ClearSession(bool keepSession)
    {
        // The logout is not awaited, so its errors are not observed here.
        _ = SubscribePageHelper.ClearSessionAsync(_domain, keepSession);
    }
}
