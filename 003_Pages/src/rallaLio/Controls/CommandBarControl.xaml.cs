using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Services;

namespace rallaLio.Controls
{
	public sealed partial class CommandBarControl
	{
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
			AppBarButton val = new AppBarButton
			{
				Label = rallaLio.Services.ApplicationService.GetStringResource("Watch_r_Later"),
				Tag = rallaLio.Services.ApplicationService.GetStringResource("Watch_Later")
			};

			CommandBarFlyout commandBarFlyout = new CommandBarFlyout
			{
				SecondaryCommands = { val }
			};
			Task task = Task.Factory.StartNew(delegate
			{
				try
				{
					foreach(var item in Database.GetPlaylists()){
						
						AppBarButton Flyout = new AppBarButton
						{
							Label = item.PlaylistName,
							Tag = item.PlaylistId
						};
					
						commandBarFlyout.SecondaryCommands.Add(Flyout);
						ApplicationService.log.LogInformation($"getting playlist for{item.PlaylistName}");
						
					};
					
						AppBarButton Flyout2 = new AppBarButton
						{
							Label = rallaLio.Services.ApplicationService.GetStringResource("Create_P_new"),
							Tag = rallaLio.Services.ApplicationService.GetStringResource("Create_Playlist")
						};
					
						commandBarFlyout.SecondaryCommands.Add(Flyout2);

				}

         
       		 catch (Exception ex)
       		 {
       		     ApplicationService.log.LogError(ex, ex.Message);
       		 }


				
			}, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
			return commandBarFlyout;
			
			
		}
		public CommandBarFlyout GetCommandBarHistoryFlyout(object dataContext)
		{
			AppBarButton val = new AppBarButton
			{
				Label = rallaLio.Services.ApplicationService.GetStringResource("History_Subscribe"),
				Tag = rallaLio.Services.ApplicationService.GetStringResource("History")
			};
		
			return new CommandBarFlyout
			{
				SecondaryCommands = { val }
			};
		}
		public CommandBarFlyout GetCommandBarRadiosFlyout(object dataContext)
		{
			AppBarButton val = new AppBarButton
			{
				Label = rallaLio.Services.ApplicationService.GetStringResource("History"),
				Tag = rallaLio.Services.ApplicationService.GetStringResource("History")
			};
			return new CommandBarFlyout
			{
				SecondaryCommands = { val }
			};
		}
		public CommandBarFlyout GetCommandBarSusbcribeFlyout(object dataContext)
		{
			AppBarButton val = new AppBarButton
			{
				Label = rallaLio.Services.ApplicationService.GetStringResource("Unsubscribe"),
				Tag = rallaLio.Services.ApplicationService.GetStringResource("Subscribe")
			};

			return new CommandBarFlyout
			{		SecondaryCommands = { val }
			};
		}
		public CommandBarControl()
		{
			InitializeComponent();
			RequestedTheme = ApplicationService.rt.RequestedTheme;
			
		}
		private void CommandButton_Click(object sender, RoutedEventArgs e)
		{
			EventHandler commandButtonClicked = _commandButtonClicked;
			if (commandButtonClicked != null)
			{
				commandButtonClicked(sender, EventArgs.Empty);
			}
		}
	}
}
