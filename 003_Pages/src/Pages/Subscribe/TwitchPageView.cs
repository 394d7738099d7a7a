using Authenticate.Enums;

namespace rallaLio.Pages.Subscribe;

/// <summary>
/// Twitch page: the channels the signed-in account follows.
/// </summary>
public sealed class TwitchPageView : SubscribePageView
{
    /// <summary>
    /// Uses the shared subscription page; only the service passed to the base differs.
    /// </summary>
    public TwitchPageView() : base(DomainType.Twitch)
    {
    }
}
