using Authenticate.Enums;
using Authenticate.Helpers;
using Authenticate.Models;
using Microsoft.UI.Xaml;
using System;
using rallaLio.Collections;
using rallaLio.Pages.Subscribe;
using rallaLio.Services;
using rallaLio.Utils;

namespace rallaLio.Controls
{
	/// <summary>
	/// The subscriptions of one service's account, as the subscription pages show them: sign in, the followed
	/// channels, and on each the channel, its recent videos and unsubscribing.
	/// </summary>
	public sealed partial class SubscribeListControl
	{
		private readonly DomainType _domain;

		private IncrementalLoadingCollection<SubscribeSourceHelper, SubscribeDatumModel> subscribedPanelItems;

		/// <summary>
		/// Set while sign-in is awaited, so further clicks in that time are ignored.
		/// </summary>
		private bool checkNow;

		public SubscribeListControl(DomainType domain)
		{
			InitializeComponent();
			_domain = domain;
		}

		private async void AuthenticateButton_Click(object sender, RoutedEventArgs e)
		{
			if (checkNow)
			{
				return;
			}

			checkNow = true;

			if (await SubscribePageHelper.AuthenticateAsync(_domain))
			{
				SetSettings();
			}
			else
			{
				NotAuthenticatedText.Visibility = Visibility.Visible;
			}

			checkNow = false;
		}

		// Show the subscribed channels, in place of the sign-in message
		private void SetSettings()
		{
			// Builds a new list on each call, so this also reloads the channels from the start.
			subscribedPanelItems = SubscribePageHelper.CreateList(_domain);
			SubscribedGrid.ItemsSource = subscribedPanelItems;
			NotAuthenticatedText.Visibility = Visibility.Collapsed;
		}

		private async void ContextMenuItem_Click(object sender, object e)
		{
			// The menu item's Tag names the action. Items without a string Tag do nothing.
			if (sender is not FrameworkElement { Tag: string which } element)
			{
				return;
			}

			// The channel the menu was opened on. It is null when the item's DataContext is not a
			// SubscribeDatumModel.
			SubscribeDatumModel sdm = element.DataContext as SubscribeDatumModel;

			switch (which)
			{
				case "MenuAction01":
					SetSettings();
					break;
				case "a1ShowChannel":
					ApplicationService.MainPageControl?.handleNewVideo(sdm.UrlChannelPage);
					break;
				case "a3ShowRecentVideos":
					await LauncherHelper.OpenUrlAsync(sdm.UrlChannelVideos);
					break;
				case "MenuAction02":
					// A failed unsubscribe is shown in the info bar, not thrown.
					try
					{
						await SubscribePageHelper.UnsubscribeAsync(_domain, subscribedPanelItems, sdm);
					}
					catch (Exception)
					{
						ApplicationService.MainPageControl?.handleInfoBar("ErrorTitle", StringResourceUtility.GetString("ErrorMessageKey"));
					}
					break;
			}
		}
	}
}
