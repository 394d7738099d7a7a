using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace rallaLio.Utils;

public partial class DialogUtil {
    /// <summary>
    /// A dialog on the main window, or null while the window shows nothing
    /// </summary>
    private static ContentDialog? ActiveDialog(string name) {
        // Null when there is no main window or it has no content yet; every caller then skips its
        // dialog.
        XamlRoot? root = App.MainWindow?.Content?.XamlRoot;
        if (root is null) return null;

        // ShowAsync needs the XamlRoot of the window the dialog belongs to.
        return new ContentDialog {
            Name = name,
            XamlRoot = root,
            Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style,
        };
    }

    /// <summary>
    /// Both closed handlers reset the flag so the next guarded dialog can open.
    /// </summary>
    private static void Dialog_Closed(ContentDialog sender, ContentDialogClosedEventArgs args) => IsSomeDialogOpened = false;

    private static void HelpDialog_Closed(ContentDialog sender, ContentDialogClosedEventArgs args) => IsSomeDialogOpened = false;
}

public static class LocalizeExtension {
    /// <summary>
    /// The text of a resource key in the user's language; the key itself when the resources have none
    /// </summary>
    public static string Localize(this string key) {
        string text = StringResourceUtility.GetString(key);
        // A null or empty text falls back to the key, so a missing resource shows its own name.
        return string.IsNullOrEmpty(text) ? key : text;
    }
}

/// <summary>
/// The resource keys of the messages that are asked by name
/// </summary>
public static class Localization {
    /// <summary>
    /// nameof keeps each key equal to its constant's name.
    /// </summary>
    public const string AreYouSureYouWantToLogout = nameof(AreYouSureYouWantToLogout);
    public const string ReportIssue = nameof(ReportIssue);
}

/// <summary>
/// The addresses that the dialogs open
/// </summary>
public static class TaskGroup {
    public static Task Login_Dialog() => DialogUtil.Logout_Dialog();
    public static Task OpenUrl_SwitchAPI64_Async() => LauncherHelper.OpenUrlAsync("https://www.app.example/download?arch=x64");
    public static Task OpenUrl_UplayerIndexAtGithub_Async() => LauncherHelper.OpenUrlAsync("https://www.app.example/apps");
    public static Task OpenUrl_UplayerDownloadNotation_Async() => LauncherHelper.OpenUrlAsync("https://www.app.example/download");
    public static Task OpenUrl_WebViewRuntime_Async() => LauncherHelper.OpenUrlAsync("https://developer.microsoft.com/microsoft-edge/webview2/");
    public static Task OpenUrl_SystemRequirements_Async() => LauncherHelper.OpenUrlAsync("https://www.app.example/support");
}

public static class LogUtil {
    /// <summary>The log writes as it goes: nothing waits to be written</summary>
    public static Task FlushAsync() => Task.CompletedTask;
}

/// <summary>
/// Where error reports are sent; none is set up, so a report is not sent
/// </summary>
public sealed class ErrorReportService {
    /// <summary>
    /// Null until assigned; while it is null, ReportError_Dialog sends nothing.
    /// </summary>
    public static ErrorReportService? Current { get; set; }

    public IErrorReporter Reporter { get; init; } = null!;
}

public interface IErrorReporter {
    Task SendAsync(string subject, string body);
}
