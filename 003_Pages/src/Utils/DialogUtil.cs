/*
 * Builds and shows the app's ContentDialogs: preference prompts, update and store notices, link
 * warnings, logout, terms, help, error reporting and the startup requirements check. Most methods
 * take a dialog from ActiveDialog, give up when it returns null, set localized text and buttons,
 * await ShowAsync, and then either return the result or open a URL through TaskGroup. Two static
 * flags, IsSomeDialogOpened and Switch64DialogShowed, are shared across calls to keep some dialogs
 * from showing again. ApplicationService.IsConnected is read and written here and decides which
 * path PlatformSwitch_Dialog takes.
 */
using System;

using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;

using Authenticate.Enums;


using rallaLio.Enums;
using rallaLio.Services;
using Symbol = DependencyUpdater.Globals.Symbol;
using Uri = System.Uri;

namespace rallaLio.Utils;


public partial class DialogUtil {
    /// <summary>
    /// Shared guard that PlatformSwitch_Dialog and TwitchInfoFollowUnfollow_Dialog set to true
    /// before they show anything. While it stays true, both methods return at once.
    /// </summary>
    public static bool IsSomeDialogOpened = false;
    /// <summary>
    /// The result tells the caller which button was pressed: Primary is Ok, Secondary is Settings,
    /// and None is the close button that offers to open with the service. When there is no dialog,
    /// the method also returns default, which is None, so the caller can't tell that case apart
    /// from the close button.
    /// </summary>
    public static async Task<ContentDialogResult> PlayerPreference_Dialog(ServicesEnum serviceType) {
        ContentDialog? dialog = ActiveDialog(nameof(PlayerPreference_Dialog));
        if (dialog is null) return default;
        dialog.Title = "PlayerPreference".Localize();
        dialog.SecondaryButtonText = "Settings".Localize();
        dialog.PrimaryButtonText = "Ok".Localize();
        dialog.DefaultButton = ContentDialogButton.Primary;
        // The service name is appended straight after the localized text, with no separator added
        // here.
        string content = "NoPlayerSetFor".Localize() + serviceType.ToString();
        dialog.Content = content;
        dialog.CloseButtonText = "OpenWith".Localize() + serviceType.ToString();
        ContentDialogResult result = await dialog.ShowAsync();
        return result;
    }

    public static async Task PlatformSwitch_Dialog() {
        // Once connected, every call goes to the login dialog, and this platform-switch dialog
        // isn't built.
        if (ApplicationService.IsConnected) {
            await TaskGroup.Login_Dialog();
            return;
        }
        if (IsSomeDialogOpened) return;
        IsSomeDialogOpened = true;


        // The dialog is built by hand rather than through ActiveDialog, so the XamlRoot, style and
        // margin are set here. The margin is 2, 25, 2, 2.
        var dialog = new ContentDialog();
        dialog.XamlRoot = App.MainWindow.Content.XamlRoot;
        dialog.Style = Application.Current.Resources["DefaultContentDialogStyle"] as Microsoft.UI.Xaml.Style;
        dialog.Margin = new Thickness(2, 25, 2, 2);
        dialog.Content = new DialogContentView(dialog);
        dialog.Closed += Dialog_Closed;
        await dialog.ShowAsync();
        // The flag is set only after ShowAsync finishes, so the next call takes the login branch.
        ApplicationService.IsConnected = true;
    }

    /// <summary>
    /// One-shot flag for the rest of the process. It is set before the Solve check, so even a call
    /// that returns early on that check stops any later call from showing the dialog.
    /// </summary>
    public static bool Switch64DialogShowed = false;
    public static async Task FeatureUnlock_Dialog() {
        if (Switch64DialogShowed)
            return;
        Switch64DialogShowed = true;
        if (Symbol.BackgroundFeatureLock.Solve().Contains("bit")) return;

        var dialog = ActiveDialog(nameof(FeatureUnlock_Dialog));
        if (dialog is not null) {
            dialog.Title = "SwitchTo64Bit".Localize();
            dialog.Content = "SYSTEM_SWITCH_x64".Localize();
            dialog.CloseButtonText = "Close".Localize();
            dialog.PrimaryButtonText = "Ok".Localize();
            dialog.DefaultButton = ContentDialogButton.Primary;
            // Only the primary Ok button leads on to the 64-bit switch URL. Close, or dismissing
            // the dialog, ends the method with no action.
            bool selected = await dialog.ShowAsync() is ContentDialogResult.Primary;
            if (selected is false) return;
            await TaskGroup.OpenUrl_SwitchAPI64_Async();

        }
        return;
    }


    #region dialogutil envanter

    public static async Task AvailableOnMicrosoftStore_Dialog() {
        var dialog = ActiveDialog(nameof(AvailableOnMicrosoftStore_Dialog));
        if (dialog is not null) {
            dialog.Title = "MicrosoftStore".Localize();
            dialog.PrimaryButtonText = "VisitOur".Localize();
            dialog.Content =
            "TheProgramisCurrentlyNotAvailableinMicrosoftStore".Localize();
            dialog.CloseButtonText = "Ok".Localize();
            dialog.DefaultButton = ContentDialogButton.Primary;
            bool selected = await dialog.ShowAsync() is ContentDialogResult.Primary;

            if (selected is false) return;
            // Reached only when the user picks the primary VisitOur button.
            await TaskGroup.OpenUrl_UplayerIndexAtGithub_Async();

        }
    }


    /// <summary>
    /// 1 - > follow , 2 - > unfollow, 0 => no choice
    /// </summary>
    /// <returns></returns>
    public static async Task<ContentDialogResult?> TwitchInfoFollowUnfollow_Dialog() {
        if (IsSomeDialogOpened) return null;
        IsSomeDialogOpened = true;
        var dialog = ActiveDialog(nameof(TwitchInfoFollowUnfollow_Dialog));
        if (dialog is null) return ContentDialogResult.None;
        dialog.Title = "SelectOneChannel".Localize();
        dialog.PrimaryButtonText = "Follow".Localize();
        dialog.DefaultButton = ContentDialogButton.Primary;
        dialog.Content = new TwitchChannelSelectView();
        dialog.SecondaryButtonText = "Unfollow".Localize();
        dialog.Padding = new Thickness(2);
        ContentDialogResult result = await dialog.ShowAsync();
        return result;
    }

    public static async Task FirstInitiate_Dialog() {
        // Captured by the local callback so the update dialog appears at most once, even if
        // OnCheckVersion invokes the callback more than once.
        bool newVersionShown = false;
        var controller = new DependencyUpdater.Controllers.AppVersionController();
        // NextVersion is async void, so this await doesn't wait for the update dialog or the
        // download URL to finish.
        await controller.OnCheckVersion(NextVersion, null);
        return;

        async void NextVersion(DependencyUpdater.Models.NewVersionModel newVersionModel) {
            if (newVersionShown) return;
            newVersionShown = true;
            // The null-conditional check treats a null model the same as "no update available".
            if (newVersionModel?.IsUpdateAvaileable is true) {
                var dialog = ActiveDialog(nameof(FirstInitiate_Dialog));
                if (dialog is not null) {
                    dialog.Title = "NewVersion".Localize();
                    dialog.Content = "NewUplayerAvaileable".Localize();
                    dialog.CloseButtonText = "Close".Localize();
                    dialog.PrimaryButtonText = "Download".Localize();
                    dialog.DefaultButton = ContentDialogButton.Primary;
                    bool selected = await dialog.ShowAsync() is ContentDialogResult.Primary;
                    if (selected is false) return;

                    await TaskGroup.OpenUrl_UplayerDownloadNotation_Async();
                }
            }
        }

    }



    public static async Task<ContentDialogResult> SuspiciousLink_Dialog(string newPageRequestedHost) {
        ContentDialog? dialog = ActiveDialog(nameof(SuspiciousLink_Dialog));
        if (dialog is null) return default;
        string content = "WouldULikeToContinue".Localize() + newPageRequestedHost;
        // Close (Cancel) is the default button, so pressing Enter cancels and doesn't follow the
        // link. Primary means continue and Secondary means open in the browser.
        dialog.DefaultButton = ContentDialogButton.Close;
        dialog.PrimaryButtonText = "Continue".Localize();
        dialog.SecondaryButtonText = "OpenInBrowser".Localize();
        dialog.Content = content;
        dialog.Title = "SomethingJustTried".Localize();
        dialog.CloseButtonText = "Cancel".Localize();


        var result = await dialog.ShowAsync();
        return result;
    }




    /// <summary>
    /// Returns Primary when the user confirms, and None both for Cancel and when no dialog is
    /// available.
    /// </summary>
    public static async Task<ContentDialogResult> Logout_Dialog() {
        var dialog = ActiveDialog(nameof(Logout_Dialog));
        if (dialog is not null) {
            dialog.Title = "Logout".Localize();
            dialog.CloseButtonText = "Cancel".Localize();
            dialog.Content = Localization.AreYouSureYouWantToLogout.Localize();
            dialog.PrimaryButtonText = "Ok".Localize();
            var result = await dialog.ShowAsync();
            return result;
        }
        return default;
    }


    #endregion


    public static async Task<ContentDialogResult> TermsandCondictions_Dialog(DomainType domainType) {
        ContentDialog? dialog = ActiveDialog(nameof(TermsandCondictions_Dialog));
        if (dialog is null) return default;

        // These strings are fixed English text, not localized keys. The content is just the enum
        // member's name.
        dialog.Title = "Terms and Conditions";
        dialog.PrimaryButtonText = "Accept";
        dialog.CloseButtonText = "Close";
        dialog.Content = domainType.ToString();


        var result = await dialog.ShowAsync();


        return result;
    }



    public static async Task Help_Dialog() {
        var dialog = ActiveDialog(nameof(Help_Dialog));
        if (dialog is null) return;
        dialog.Content = new DialogContentView(dialog);
        // The handler is attached to whatever dialog ActiveDialog returns, each time this method
        // runs.
        dialog.Closed += HelpDialog_Closed;

        await dialog.ShowAsync();
    }

    public static async Task ReportError_Dialog(string error) {
        var dialog = ActiveDialog(nameof(ReportError_Dialog));
        if (dialog is null) return;
        dialog.Title = "ReportError".Localize();
        dialog.CloseButtonText = "Close".Localize();
        dialog.Content = Localization.ReportIssue.Localize();
        dialog.DefaultButton = ContentDialogButton.Primary;
        dialog.PrimaryButtonText = "Send".Localize();
        // Flushes the log when the dialog starts to close. Errors from the flush are swallowed,
        // and because the handler is async, closing doesn't wait for the flush to end.
        dialog.Closing += async (sender, args) => {
            try {
                await LogUtil.FlushAsync();
            } catch (Exception) { }
        };

        var result = await dialog.ShowAsync();
        if (result is not ContentDialogResult.Primary) return;
        // The error is sent only after Send is chosen and when a reporter service exists.
        // Otherwise the dialog has no effect.
        if (ErrorReportService.Current is null) return;
        string subject = "ErrorReport";
        await ErrorReportService.Current.Reporter.SendAsync(subject, error);
    }

    public static async Task UpdateWebViewRuntime_Dialog() {
        var dialog = ActiveDialog(nameof(UpdateWebViewRuntime_Dialog));
        if (dialog is null) return;
        dialog.Title = "UpdateWebViewRuntime".Localize();
        dialog.Content = "UpdateWebViewRuntimeDescription".Localize();
        dialog.CloseButtonText = "Close".Localize();
        dialog.DefaultButton = ContentDialogButton.Primary;
        dialog.PrimaryButtonText = "Download".Localize();

        var result = await dialog.ShowAsync();
        if (result is not ContentDialogResult.Primary) return;

        await TaskGroup.OpenUrl_WebViewRuntime_Async();
    }


    public static async Task CheckAppVersion_Dialog() {

        var dialog = ActiveDialog(nameof(CheckAppVersion_Dialog));
        if (dialog is null) return;
        // The view gets the dialog itself, and this method sets no title or buttons of its own.
        dialog.Content = new AppVersionView(dialog);

        await dialog.ShowAsync();
    }





    #region names..


    public static async Task SystemRequirements_Dialog() { // this is startup check
        // Resets the connection flag first, so a later PlatformSwitch_Dialog shows the switch
        // dialog instead of the login dialog.
        ApplicationService.IsConnected = false;
        var dialog = ActiveDialog(nameof(SystemRequirements_Dialog));
        if (dialog is null) return;
        dialog.Title = "SystemRequirements".Localize();
        dialog.PrimaryButtonText = "Download".Localize();
        dialog.DefaultButton = ContentDialogButton.Primary;
        dialog.Content = "SystemRequirementsNotMet".Localize();
        dialog.CloseButtonText = "Exit".Localize();
        var result = await dialog.ShowAsync();

        try {
            // Any result other than Download, including a dialog that is simply dismissed, exits
            // the application. If opening the download URL throws, the app exits as well.
            if (result is ContentDialogResult.Primary) {
                await TaskGroup.OpenUrl_SystemRequirements_Async();
            } else {
                Application.Current.Exit();
            }
        } catch (Exception) {
            Application.Current.Exit();
        }

        return;
    }


    #endregion
}
