/*
 * Code-behind for a settings page that handles its load, navigation, link, toggle and list events
 * and turns each into a browser launch, a store or docs link, a settings change or a clear of web
 * data. On load it shows the app and OS versions and starts an update check, which reports back
 * through the ShowUpdate and LoadOtherApps callbacks. Link, radio-button and button clicks all
 * share one handler that switches on a tag string. Two static events let other code react to theme
 * and video-position changes.
 */
namespace rallaLio.Pages
{
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Documents;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Threading.Tasks;
    using rallaLio.Controllers;
    using rallaLio.Enums;
    using rallaLio.Models;
    using rallaLio.Services;
    using WinRT;

    public sealed partial class SettingPageView : Page
    {
        /// <summary>
        /// Set once the update check starts, so that later Loaded events on this instance skip both
        /// the settings reload and a second check.
        /// </summary>
        private bool CheckUpdateExecuting;
        public delegate void SettingChangeTheme(object source, ElementTheme args);
        public delegate void SettingVideoAutoPosition(object source, bool args);
        /// <summary>
        /// Static, so handlers subscribe without a page instance and stay attached to the class
        /// rather than to any one page.
        /// </summary>
        public static event SettingVideoAutoPosition SettingVideoAutoPositionChanged;
        public static event SettingChangeTheme SettingThemeChanged;

        /// <summary>
        /// Reads ApplicationService.BaseStorage anew on each access instead of caching it in the
        /// page.
        /// </summary>
        private DataStore DataStore => ApplicationService.BaseStorage;

        private Version AppVersion { get; set; }

        public SettingPageView() => InitializeComponent();
        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example when the page is shown again; this guard
            // stops any repeat of the work below.
            if (CheckUpdateExecuting) return;
            LoadSettings();
            AppVersion = Assembly.GetExecutingAssembly().GetName().Version;
            txtAppInfo.Text = string.Format("{0} | {1}", AppVersion, Environment.OSVersion);
            txtUpdateStatus.Text = "Checking for updates...";
            // Set before the await so a Loaded event raised while the check is still running
            // returns at the guard above.
            CheckUpdateExecuting = true;

            await new DependencyUpdater.Controllers.AppVersionController().OnCheckVersion(
                ShowUpdate,
                LoadOtherApps
                );
        }

        private async void NavigationViewItem_Click(NavigationView sender, NavigationViewItemInvokedEventArgs args)
        {
            if (args.InvokedItemContainer is not NavigationViewItem item)
                return;
            if (item.Tag is not string tar)
                return;

            // Tags that match no case do nothing.
            switch (tar)
            {
                case "useruiSettingsPage":
                    await Functions.CheckForUpdates();
                    break;
                case "useraboutPage":
                    await Functions.LaunchBrowser(Utils.StringResourceUtility.GetString("AboutUrl"));
                    break;
                case "userPrivacyPolicyPage":
                    await Functions.LaunchBrowser(Utils.StringResourceUtility.GetString("PrivacyPolicy"));
                    break;
                case "usersearchPage":
                    // AppVersion is set only in Page_Loaded; if it is still null, concatenation
                    // gives just "?version=".
                    var query = "?version=" + AppVersion;
                    await Functions.LaunchBrowser(Utils.StringResourceUtility.GetString("SearchUrl") + query);
                    break;
                case "userpurchasecodePage":
                    await Functions.ShowPurchaseCode();
                    break;
                default:
                    break;
            }
        }

        private async void Link_Click(object sender, object e)
        {
            string tag = null;
            string url = null;

            // The tag comes from Tag for radio buttons and buttons, and from Name for hyperlinks;
            // the (string) casts throw if Tag holds a non-string object.
            if (sender is RadioButton radio)
            {
                tag = (string)radio.Tag;
            }
            else if (sender is Hyperlink link)
            {
                // A hyperlink with no Name falls to the LinkDefault case, which opens its own
                // NavigateUri, or null if it has none.
                tag = string.IsNullOrEmpty(link.Name) ? "LinkDefault" : link.Name;
                url = link.NavigateUri?.ToString();
            }
            else if (sender is Button button)
            {
                tag = (string)button.Tag;
            }

            if (tag == null)
                return;

            switch (tag)
            {
                case "Option1":
                case "Option2":
                case "Option3":
                case "Option4":
                    OpenTab(tag);
                    break;
                case "ClearData1":
                case "ClearData2":
                    await ClearWebViewData(tag);
                    break;
                case "Setting1":
                case "Setting2":
                    await ApplySetting(tag);
                    break;
                case "Link1":
                    // Packaged installs open the store page and other installs open the website.
                    await Functions.LaunchBrowser(Functions.IsMSIXPackage() ? "ms-windows-store://pdp/?productid=app-id-placeholder" : "https://www.app.example/download");
                    break;
                case "Link2":
                    await Functions.LaunchBrowser(Functions.IsMSIXPackage() ? "ms-windows-store://pdp/?productid=app-id-placeholder" : "https://www.app.example/apps");
                    break;
                case "Link3":
                    await Functions.LaunchBrowser("https://www.app.example/support");
                    break;
                case "Doc1":
                case "Doc2":
                case "Doc3":
                    if (Functions.IsMSIXPackage())
                    {
                        url = "app-docs:" + tag;
                        await Functions.LaunchUri(url);
                    }
                    else
                    {
                        // Unpackaged installs open a file in the Docs folder beside the
                        // executable; for tag "Doc2" the path is BaseDirectory\Docs\doc_Doc2.
                        url = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Docs"), "doc_" + tag);
                        await Functions.LaunchBrowser(url);
                    }
                    break;
                case "LinkDefault":
                    await Functions.LaunchBrowser(url);
                    break;
                case "Link4":
                    await Functions.LaunchBrowser("https://www.app.example/faq");
                    break;
                case "Link5":
                    await Functions.LaunchBrowser("https://www.app.example/contact");
                    break;
                case "Link6":
                    await Functions.LaunchBrowser("https://www.app.example/terms");
                    break;
                case "Link7":
                    await Functions.LaunchBrowser("https://www.app.example/news");
                    break;
                case "Link8":
                    await Functions.LaunchBrowser("https://www.app.example/community");
                    break;
            }
        }

        private async void tglBrightData_Toggled(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is not ToggleSwitch toggle)
                    return;

                // Initialised before BrightData is read, so Start or Stop has an instance to call;
                // the null checks cover the case where none exists.
                DataStore.InitBrightData();
                Settings.BrightData = toggle.IsOn;
                // Any exception is swallowed, so if Init or Start fails the toggle can show a
                // state the service does not have.
                if (toggle.IsOn)
                    DataStore.BrightData?.Start();
                else
                    DataStore.BrightData?.Stop();
            }
            catch (Exception)
            {
            }
        }

        private async void lstDownloadApps_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clicks on items of any other type are ignored.
            if (e.ClickedItem is not DependencyUpdater.Models.OthersAppModel app)
                return;

            await Functions.LaunchBrowser(app.URL);
        }

        private async Task ClearWebViewData(string kind)
        {
            // The progress ring also serves as a busy flag, so a second click during a clear
            // returns at once.
            if (prgClearData.IsActive)
                return;
            prgClearData.IsActive = true;

            // A temporary WebView2 is created only to reach a CoreWebView2 for the DevTools
            // Protocol calls below.
            var wv = new WebView2();
            try
            {
                await wv.EnsureCoreWebView2Async();

                // ClearData1 clears the browser cache; every other kind clears cookies.
                if (kind == "ClearData1")
                    await wv.CoreWebView2.CallDevToolsProtocolMethodAsync("Network.clearBrowserCache", "{}");
                else
                    await wv.CoreWebView2.CallDevToolsProtocolMethodAsync("Network.clearBrowserCookies", "{}");
            }
            finally
            {
                // Runs even if initialisation or the protocol call throws, so the control is
                // closed and the ring is always turned off.
                wv.Close();
                wv = null;

                prgClearData.IsActive = false;
            }
        }
    }
}
