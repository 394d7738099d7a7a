/*
 * Builds context flyouts for several lists and routes every button click in them into the one
 * CommandButtonClicked event. Each Get…Flyout method creates AppBarButtons, sets a Tag that
 * identifies the action, and wires them to CommandButton_Click. CommandButton_Click forwards the
 * clicked button as sender, so subscribers can read its Tag. The favorite flyout is returned at
 * once with only its first button. A task queued on the caller's synchronization context then
 * appends the folder entries and the create-playlist button.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Services;

namespace rallaLio.Controls
{
	public sealed partial class CommandBarControl
	{
		/// <summary>
		/// Backing delegate for CommandButtonClicked; every flyout button built here is wired to
		/// CommandButton_Click, which invokes it.
		/// </summary>
		private EventHandler _commandButtonClicked;

		private CommandBarFlyout _subscribeCommandFlyout;

		public event EventHandler CommandButtonClicked
		{
			add
			{
				_commandButtonClicked += value;
			}
			remove
			{
				_commandButtonClicked -= value;
			}
		}

		public CommandBarFlyout GetCommandBarFavoriteFlyout(object dataContext)
		{
			AppBarButton button = new AppBarButton
			{
				Label = rallaLio.Utils.StringResourceUtility.GetString("Watch_r_Later"),
				Tag = rallaLio.Utils.StringResourceUtility.GetString("Watch_Later")
			};
			button.Click += CommandButton_Click;

			CommandBarFlyout commandBarFlyout = new CommandBarFlyout
			{
				SecondaryCommands = { button }
			};
			// Scheduling on TaskScheduler.FromCurrentSynchronizationContext runs this body on the
			// calling thread after the method has returned, so the buttons are created on the
			// thread that owns the flyout; calling this method from a thread without a
			// synchronization context makes FromCurrentSynchronizationContext throw.
			Task task = Task.Factory.StartNew(delegate
			{
				try
				{
					// Adds one button per favorite with IsFolder set, tagged with its PlaylistId;
					// two folders give the watch-later button, both folder buttons, then the
					// create-playlist button.
					foreach(var item in ApplicationService.FavoriteCollection.Where(favorite => favorite.IsFolder)){
						
						AppBarButton folderButton = new AppBarButton
						{
							Label = item.Title,
							Tag = item.PlaylistId
						};
						folderButton.Click += CommandButton_Click;
					
						commandBarFlyout.SecondaryCommands.Add(folderButton);
						ApplicationService.log.LogInformation($"getting playlist for{item.Title}");
						
					};
					
						AppBarButton createPlaylistButton = new AppBarButton
						{
							Label = rallaLio.Utils.StringResourceUtility.GetString("Create_P_new"),
							Tag = rallaLio.Utils.StringResourceUtility.GetString("Create_Playlist")
						};
						createPlaylistButton.Click += CommandButton_Click;
					
						commandBarFlyout.SecondaryCommands.Add(createPlaylistButton);

				}

         
       		 catch (Exception ex)
       		 {
       		     // A failure while adding folders is logged and swallowed, so the flyout keeps the
       		     // buttons added before it and misses the create-playlist button.
       		     ApplicationService.log.LogError(ex, ex.Message);
       		 }


				
			}, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
			return commandBarFlyout;
			
			
		}
		public CommandBarFlyout GetCommandBarHistoryFlyout(object dataContext)
		{
			AppBarButton button = new AppBarButton
			{
				Label = rallaLio.Utils.StringResourceUtility.GetString("History_Subscribe"),
				Tag = rallaLio.Utils.StringResourceUtility.GetString("History")
			};
			button.Click += CommandButton_Click;
		
			return new CommandBarFlyout
			{
				SecondaryCommands = { button }
			};
		}
		public CommandBarFlyout GetCommandBarRadiosFlyout(object dataContext)
		{
			AppBarButton button = new AppBarButton
			{
				Label = rallaLio.Utils.StringResourceUtility.GetString("History"),
				Tag = rallaLio.Utils.StringResourceUtility.GetString("History")
			};
			button.Click += CommandButton_Click;
			return new CommandBarFlyout
			{
				SecondaryCommands = { button }
			};
		}
		public CommandBarFlyout GetCommandBarSusbcribeFlyout(object dataContext)
		{
			AppBarButton button = new AppBarButton
			{
				Label = rallaLio.Utils.StringResourceUtility.GetString("Unsubscribe"),
				Tag = rallaLio.Utils.StringResourceUtility.GetString("Subscribe")
			};
			button.Click += CommandButton_Click;

			return new CommandBarFlyout
			{		SecondaryCommands = { button }
			};
		}
		public CommandBarControl()
		{
			InitializeComponent();
			// Falls back to ElementTheme.Default when no settings model is loaded.
			RequestedTheme = ApplicationService.AppSettingModel?.Theme ?? ElementTheme.Default;
			
		}
		private void CommandButton_Click(object sender, RoutedEventArgs e)
		{
			// Copying the delegate to a local before the null check stops a concurrent unsubscribe
			// from nulling it between the check and the call; the AppBarButton itself is passed as
			// sender so handlers can switch on its Tag.
			EventHandler commandButtonClicked = _commandButtonClicked;
			if (commandButtonClicked != null)
			{
				commandButtonClicked(sender, EventArgs.Empty);
			}
		}
	}
}
