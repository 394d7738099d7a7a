using Authenticate.Enums;

namespace rallaLio.Pages.Subscribe;

/// <summary>
/// Dailymotion page: the channels the signed-in account follows.
/// </summary>
public sealed class DailymotionPageView : SubscribePageView
{
    /// <summary>
    /// Uses the shared subscription page; only the service passed to the base differs.
    /// </summary>
    public DailymotionPageView() : base(DomainType.Dailymotion)
    {
    }
}
