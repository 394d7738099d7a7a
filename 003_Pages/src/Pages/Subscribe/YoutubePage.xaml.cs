/*
 * Drives a WinUI page that lists subscribed YouTube channels. The authenticate button's handler
 * runs an authorization flow behind two guards: the page's own checkNow flag and the app-wide
 * DialogUtil.IsSomeDialogOpened flag. Once that flow finishes, it either applies settings or
 * reveals a not-authenticated message. Context menu items, whether app bar buttons or flyout
 * items, carry a string tag that picks the action and a data context holding the channel model.
 * Unsubscribing removes the channel from the incremental collection only after the controller
 * reports success.
 */
using Authenticate.Collections;
using Authenticate.Controllers;
using Authenticate.Enums;
using Authenticate.Helpers;
using Authenticate.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;
using rallaLio.Collections;
using rallaLio.Controls;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Utils;

namespace rallaLio.Pages.Subscribe;

/// <summary>
/// Youtube home page.
/// </summary>
public sealed partial class YoutubePageView : Page, ProviderType
{
    // declare incremental collection instance for subscribed channels
    private IncrementalLoadingCollection
    <
        SubscribeSourceHelper, SubscribeDatumModel

    > subscribedPanelItems;

    // command bar control instance
    private CommandBarControl commandBarButton;


    // misc variables
    private bool checkNow;
    private DispatcherTimer timer;


    // Current streaming source
    // initialize as youtube streaming source
    public DomainType CurrentDomain
        = DomainType.YouTube;

    // Default constructor
    public YoutubePageView()
    {
        InitializeComponent();
    }

    // When the authenticate button was clicked.
    // Prompt user to authorize this app, then show the subscribed channels.
    private async void AuthenticateButton_Click(
        object sender,
        RoutedEventArgs e
    )
    {
        // if is already checking, then ignore
        if (checkNow)
        {
            return;
        }

        string? tag = null;

        if (sender is Button button)
        {
            // The tag only has to be non-null; a non-string Tag would make this cast throw.
            tag = (string?)button.Tag;
        }

        if (tag is null)
        {
            return;
        }

        // This check comes before any flag is set, so leaving early leaves no state changed.
        if (DialogUtil.IsSomeDialogOpened)
        {
            return;
        }

        // Both flags are set before the await so that other handlers see them for the whole time
        // the authorization prompt is open.
        DialogUtil.IsSomeDialogOpened = true;

        checkNow = true;

        bool authenticated = await new YoutubeTokenHelper(
            ApplicationService.TokenService
        ).AuthorizeAsync();

        // after checking process done
        DialogUtil.IsSomeDialogOpened = false;

        // The not-authenticated text is only made visible on failure; this path never hides it
        // again.
        if (authenticated)
        {
            SetSettings();
        }
        else
        {
            NotAuthenticatedText.Visibility = Visibility.Visible;
        }

        // allow future event thread to process this method
        checkNow = false;
    }


    // When a context menu item was clicked, run the action named by its tag.
    private async void ContextMenuItem_Click(object sender, object e)
    {
        // If the sender is neither button type, both values stay null and no action runs.
        SubscribeDatumModel? sdm = null;
        string? which = null;

        if (sender is AppBarButton appBarButton)
        {
            sdm = (SubscribeDatumModel?)appBarButton.DataContext;
            which = (string?)appBarButton.Tag;
        }
        else if (sender is MenuFlyoutItem menuFlyoutItem)
        {
            sdm = (SubscribeDatumModel?)menuFlyoutItem.DataContext;
            which = (string?)menuFlyoutItem.Tag;
        }

        if (which is not null)
        {
            // A tag that matches no case does nothing, and the reload case ignores the model.
            switch (which)
            {
                case "MenuAction01":
                    ReloadSubscribes();
                    break;
                case "a1ShowChannel":
                    ShowChannel(sdm);
                    break;
                case "a2ShowPlaylist":
                    ShowPlaylist(sdm);
                    break;
                case "a3ShowRecentVideos":
                    ShowRecentVideos(sdm);
                    break;
                case "MenuAction02":
                    await UnsubscribeAsync(sdm);
                    break;
                case "ShareTarget01":
                case "ShareTarget02":
                case "ShareTarget03":
                case "ShareTarget04":
                case "ShareTarget05":
                case "ShareTarget06":
                case "ShareTarget07":
                case "ShareTarget08":
                case "ShareTarget09":
                case "ShareTarget10":
                case "ShareTarget11":
                case "ShareTarget12":
                case "ShareTarget13":
                    // The shared entry takes its title from the channel name and its link from the
                    // channel page URL, and the tag itself names the share target.
                    var shareModel = new FavoriteShareDatumModel();
                    shareModel.Title = sdm.Name;
                    shareModel.ServiceType = ServicesEnum.YOUTUBE;
                    shareModel.SHARE_URL = sdm.UrlChannelPage;

                    // AsTask turns the returned operation into a Task so it can be awaited.
                    await ShareUtil.Share(
                        shareModel,
                        which
                    ).AsTask();
                    break;
            }
        }
    }

    // Open the channel page of the subscribed channel.
    private async void ShowChannel(SubscribeDatumModel? model)
    {
        // A missing model does nothing.
        if (model is null)
        {
            return;
        }

        // The channel page URL goes to the main page's handleNewVideo; the null-conditional call
        // skips it when no main page control is set.
        ApplicationService.MainPageControl?.handleNewVideo(model.UrlChannelPage);
    }

    // Open the recent videos of the subscribed channel.
    private async void ShowRecentVideos(SubscribeDatumModel? model)
    {
        if (model is null)
        {
            return;
        }

        // The channel's videos URL is handed to LauncherHelper instead of being opened inside the
        // app.
        await LauncherHelper.OpenUrlAsync(model.UrlChannelVideos);
    }

    // Unsubscribe the channel, then remove it from the subscribed list.
    private async Task UnsubscribeAsync(SubscribeDatumModel? model)
    {
        if (model is null)
        {
            return;
        }

        bool removed = false;
        // The controller is built on the shared token service, so it uses the same authorization
        // as the authenticate flow.
        YoutubeController controller = new YoutubeController(ApplicationService.TokenService);

        try
        {
            removed = await controller.UnFollowChannel(model);
        }
        catch (Exception)
        {
            // A failed unfollow is reported through the main page's info bar, using a localized
            // message and the title key "ErrorTitle".
            string message = StringResourceUtility.GetString("ErrorMessageKey");

            removed = false;

            ApplicationService.MainPageControl?.handleInfoBar(
                "ErrorTitle",
                message
            );
        }

        // The list changes only when the controller returns true, so a thrown or false result
        // leaves the channel shown.
        if (removed)
        {
            subscribedPanelItems.Remove(model);
        }
    }
}
