using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace rallaLio.Utils;

/// <summary>
/// The help dialog's content: what the app is, and a button that closes the dialog
/// </summary>
public sealed class DialogContentView : UserControl {
    /// <summary>
    /// The dialog is passed in only so the close button can hide it.
    /// </summary>
    public DialogContentView(ContentDialog dialog) {
        var close = new Button { Content = "Close".Localize(), HorizontalAlignment = HorizontalAlignment.Right };
        close.Click += (sender, args) => dialog.Hide();
        Content = new StackPanel { Spacing = 12, Children = { new TextBlock { Text = "Help".Localize(), TextWrapping = TextWrapping.Wrap }, close } };
    }
}

/// <summary>
/// The version of this build, and a button that closes the dialog
/// </summary>
public sealed class AppVersionView : UserControl {
    public AppVersionView(ContentDialog dialog) {
        var close = new Button { Content = "Close".Localize(), HorizontalAlignment = HorizontalAlignment.Right };
        close.Click += (sender, args) => dialog.Hide();
        Content = new StackPanel { Spacing = 12, Children = { new TextBlock { Text = uPlay_r.ReleaseInfo.ReleaseBuild }, close } };
    }
}

/// <summary>
/// The Twitch channel the user follows or unfollows: its login
/// </summary>
public sealed class TwitchChannelSelectView : UserControl {
    private readonly TextBox channel = new() { PlaceholderText = "SelectOneChannel".Localize() };

    /// <summary>
    /// The login exactly as typed, with no trimming or checking.
    /// </summary>
    public string SelectedChannel => channel.Text;

    /// <summary>
    /// The text box is the whole content of this view.
    /// </summary>
    public TwitchChannelSelectView() => Content = channel;
}
