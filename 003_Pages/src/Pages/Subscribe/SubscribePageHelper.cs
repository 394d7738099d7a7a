using Authenticate.Controllers;
using Authenticate.Dialogs;
using Authenticate.Enums;
using Authenticate.Helpers;
using Authenticate.Interfaces;
using Authenticate.Models;
using Authenticate.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Collections;
using rallaLio.Services;

namespace rallaLio.Pages.Subscribe;

/// <summary>
/// The flow the subscription pages share: signing in to the service, its subscriptions as an incremental list,
/// unsubscribing, and ending the session.
/// </summary>
public static class SubscribePageHelper
{
    private static TokenService Tokens => ApplicationService.TokenService;

    // Whether the user is signed in to the service
    public static bool SignedIn(DomainType domain)
    {
        return Tokens.IsTokenChannelAvaiable(domain);
    }

    // Show the authenticate dialog unless the user is signed in, sign in once it is completed, then tell whether the user is.
    public static async Task<bool> AuthenticateAsync(DomainType domain)
    {
        // A user who is already signed in never sees the dialog.
        if (!SignedIn(domain))
        {
            // The dialog is created once and then reused for every later call and every service.
            Tokens.AuthenticateDialog ??= new AuthenticateDialog(Tokens.TargetPage, Tokens.Theme);
            await Tokens.AuthenticateDialog.AuthenticateAsync(domain.ToString());
            // The result comes from the token state read afterwards, not from the dialog, so a
            // dialog closed without signing in returns false.
            await Tokens.SignInAsync(domain);
        }

        return SignedIn(domain);
    }

    // The subscribed channels, loaded page by page as the view scrolls to their end
    public static IncrementalLoadingCollection<SubscribeSourceHelper, SubscribeDatumModel> CreateList(DomainType domain)
    {
        return new IncrementalLoadingCollection<SubscribeSourceHelper, SubscribeDatumModel>(
            new SubscribeSourceHelper(domain, Tokens),
            20,
            domain
        );
    }

    // Unfollow the channel; the list loses it when the service did.
    public static async Task<bool> UnsubscribeAsync(DomainType domain, ICollection<SubscribeDatumModel> list, SubscribeDatumModel model)
    {
        // Any domain other than YouTube or Twitch uses the Dailymotion controller.
        IController controller = domain switch
        {
            DomainType.YouTube => new YoutubeController(Tokens),
            DomainType.Twitch => new TwitchController(Tokens),
            _ => new DailymotionController(Tokens),
        };

        bool removed = await controller.UnFollowChannel(model);

        // The list changes only when the service confirms. Exceptions from UnFollowChannel reach
        // the caller, and the list is left as it was.
        if (removed)
        {
            list.Remove(model);
        }

        return removed;
    }

    // Sign out of the service, unless the session is kept: its token leaves the saved tokens.
    public static Task ClearSessionAsync(DomainType domain, bool keepSession)
    {
        // With keepSession true, nothing is done and the tokens stay saved.
        return keepSession ? Task.CompletedTask : Tokens.Logout(domain);
    }
}
