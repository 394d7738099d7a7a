using Microsoft.UI.Xaml.Controls;
using rallaLio.Enums;

namespace rallaLio.Services;

public partial class ApplicationService
{
	/// <summary>The thumbnail of an item whose address tells none</summary>
	public static readonly string DefaultThumbnail = "ms-appx:///Assets/StoreLogo.png";

	/// <summary>
	/// Asks how an item of a service whose streams can be read is played: from its streams (primary) or in its web player (secondary)
	/// </summary>
	public static ContentDialog CreateServiceDialog(ServicesEnum service)
	{
		// App.MainWindow must have content, because the dialog takes its XamlRoot. The caller
		// reads the result: Primary is streams, Secondary is the web player, Close cancels.
		return new ContentDialog
		{
			XamlRoot = App.MainWindow.Content.XamlRoot,
			Title = service.ToString(),
			PrimaryButtonText = "Streams",
			SecondaryButtonText = "Web player",
			CloseButtonText = "Cancel"
		};
	}
}
