using Authenticate.Models;
using Microsoft.UI.Xaml;
using rallaLio.Services;

namespace rallaLio.Pages.Subscribe;

public sealed partial class YoutubePageView
{
    // Show the subscribed channels, in place of the sign-in message
    private void SetSettings()
    {
        // Each call builds a new list, so a reload starts from the first page and drops the items
        // loaded before.
        subscribedPanelItems = SubscribePageHelper.CreateList(CurrentDomain);
        SubscribedGrid.ItemsSource = subscribedPanelItems;
        NotAuthenticatedText.Visibility = Visibility.Collapsed;
    }

    private void ReloadSubscribes()
    {
        SetSettings();
    }

    // Play the channel's live or newest video in the app.
    private void ShowPlaylist(SubscribeDatumModel? model)
    {
        if (model is null)
        {
            return;
        }

        // Plays in the app's player. Nothing happens while no main page control is set.
        ApplicationService.MainPageControl?.handleNewVideo(model.UrlLiveVideo);
    }

    public void ClearSession(bool keepSession)
    {
        _ = SubscribePageHelper.ClearSessionAsync(CurrentDomain, keepSession);
    }
}
