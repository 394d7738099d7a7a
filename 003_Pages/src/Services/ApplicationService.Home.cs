using Brd;
using System.Collections.Generic;
using rallaLio.Managers;
using rallaLio.Pages;

namespace rallaLio.Services;

public partial class ApplicationService
{
	/// <summary>The home page's tabs</summary>
	public static TabsPageView TabManager { get; set; }

	/// <summary>The shortcuts' actions, on the home page's tabs</summary>
	public static Logic.ShortcutChecker Shortcuts { get; set; }

	/// <summary>The addresses of the tabs that were active before the present one, the last one last</summary>
	public static List<string> TabHistory { get; } = new();

	/// <summary>The desktop's open windows, for the windows page</summary>
	public static WindowManager WindowManager { get; } = new();

	/// <summary>
	/// Has no initial value, so it is null until assigned.
	/// </summary>
	public static RemoteService rs { get; set; }
}
