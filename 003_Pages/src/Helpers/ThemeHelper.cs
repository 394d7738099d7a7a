using Microsoft.UI.Xaml;

namespace rallaLio.Helpers
{
	public static class ThemeHelper
	{
		/// <summary>
		/// The theme of the main window's content
		/// </summary>
		public static ElementTheme RootTheme
		{
			// Without a main window whose content is a FrameworkElement, reads give Default and
			// writes do nothing.
			get => (App.MainWindow?.Content as FrameworkElement)?.RequestedTheme ?? ElementTheme.Default;
			set
			{
				if (App.MainWindow?.Content is FrameworkElement root) root.RequestedTheme = value;
			}
		}
	}
}
