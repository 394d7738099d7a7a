using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Authenticate.Enums;
using rallaLio.Models;

namespace rallaLio.Services;

public partial class ApplicationService
{
	/// <summary>The partner (Bright Data) session of the app</summary>
	public static DataStore BaseStorage { get; } = new DataStore();

	/// <summary>Whether the user went past the platform dialog in this run</summary>
	public static bool IsConnected { get; set; }

	/// <summary>The services the main page shows an item for, with the path data of their icons</summary>
	public static ObservableCollection<ServicesAvailableModel> AvailableServices { get; } = new()
	{
		new ServicesAvailableModel { Domain = DomainType.YouTube, IsEnabled = true, Icon = "M10,15L15.19,12L10,9V15M21.56,7.17C21.69,7.64 21.78,8.27 21.84,9.07C21.91,9.87 21.94,10.56 21.94,11.16L22,12C22,14.19 21.84,15.8 21.56,16.83C21.31,17.73 20.73,18.31 19.83,18.56C19.36,18.69 18.5,18.78 17.18,18.84C15.88,18.91 14.69,18.94 13.59,18.94L12,19C7.81,19 5.2,18.84 4.17,18.56C3.27,18.31 2.69,17.73 2.44,16.83C2.31,16.36 2.22,15.73 2.16,14.93C2.09,14.13 2.06,13.44 2.06,12.84L2,12C2,9.81 2.16,8.2 2.44,7.17C2.69,6.27 3.27,5.69 4.17,5.44C4.64,5.31 5.5,5.22 6.82,5.16C8.12,5.09 9.31,5.06 10.41,5.06L12,5C16.19,5 18.8,5.16 19.83,5.44C20.73,5.69 21.31,6.27 21.56,7.17Z" },
		new ServicesAvailableModel { Domain = DomainType.Twitch, IsEnabled = true, Icon = "M4,2L2.5,6V20H7.5V22.5H10.5L13,20H17L22,15V2H4M20,14L17,17H12.5L10,19.5V17H6V4H20V14M17,7H15V12H17V7M12,7H10V12H12V7Z" },
		new ServicesAvailableModel { Domain = DomainType.Dailymotion, IsEnabled = true, Icon = "M4,3H20A1,1 0 0,1 21,4V20A1,1 0 0,1 20,21H4A1,1 0 0,1 3,20V4A1,1 0 0,1 4,3M14,7V10.5C13.4,9.9 12.6,9.5 11.6,9.5C9.5,9.5 8,11.1 8,13.3C8,15.5 9.6,17.1 11.7,17.1C12.7,17.1 13.5,16.7 14.1,16V17H16V7H14M12,11.4C13.1,11.4 14,12.2 14,13.3C14,14.4 13.1,15.2 12,15.2C10.9,15.2 10,14.4 10,13.3C10,12.2 10.9,11.4 12,11.4Z" },
	};

	/// <summary>Whether a minimized app saves energy</summary>
	public static ConsumptionService Consumption_Service { get; } = new ConsumptionService();

	/// <summary>
	/// Turns the partner (Bright Data) service on again if the user had turned it on
	/// </summary>
	public static Task ReconnectExtensions()
	{
		// A null settings model and a false setting both skip the restart.
		if (AppSettingModel?.BrightData == true)
		{
			BaseStorage.InitBrightData();
			BaseStorage.BrightData.Start();
		}
		// The work is synchronous, so the task is already complete.
		return Task.CompletedTask;
	}

	/// <summary>
	/// Opens a player window that shows the favourites to play
	/// </summary>
	public static async Task OpenPlayerWindow()
	{
		var window = new PlayerWindow(null, "rallaLio");
		// A window with no path gets its hash code as its entry. This keeps OpenedPaths index for
		// index with Players, which TrimPlayersAsync relies on.
		OpenedPaths.Add(window.GetHashCode().ToString());
		Players.Add(window);
		// The window is added to both lists before it is shown, so it is tracked while ShowAsync
		// is awaited.
		await window.ShowAsync();
	}

	/// <summary>
	/// Shows the shortcuts and their keys in the main page's info bar
	/// </summary>
	public static Task ExecuteShortcut()
	{
		// Each shortcut becomes its keys, then its name, joined by commas, as in "Ctrl+F Search,
		// Ctrl+H Home". No shortcuts gives empty text.
		string keys = string.Join(", ", JsonService.LoadShortcutConfiguration().Values.Select(shortcut => $"{shortcut.Keys} {shortcut.Name}"));
		// Nothing is shown while the main page is not set.
		MainPageControl?.handleInfoBar("Shortcuts", keys);
		return Task.CompletedTask;
	}
}

public class ConsumptionService
{
	public bool MinimizeConsumption { get; set; }
}
