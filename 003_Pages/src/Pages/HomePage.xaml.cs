using System;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

using rallaLio.Models;
using rallaLio.Services;
using rallaLio.UserControls;

namespace rallaLio.Pages;
public sealed partial class HomePageView : Page, IDisposable
{
    public static HomePageView? Current;
    /// <summary>
    /// Static, so every instance shares it. It holds the tab view of whichever page raised Loaded
    /// last.
    /// </summary>
    private static TabView? TabControl { get; set; }
    public double TabsActualWidth
    {
        get
        {
            // Reports 0 until some page has loaded and assigned TabControl.
            return TabControl != null ? TabControl.ActualWidth : 0;
        }
    }
    public Grid? TabDragAreaUIElement => RightPaddingColumn_152;

    private string? SOURCE_URL { get; set; }
    private string TITLE_TEXT = "YouTube";
    private string URL_CATALOG_TEXT = "@salamanderSails";
    public HomePageView()
    {
        // Only this constructor publishes the instance through Current.
        Current = this;
        InitializeComponent();
        SOURCE_URL = null;
    }
    public HomePageView(string sourceUrl)
    {
        this.InitializeComponent();
        SOURCE_URL = sourceUrl;
    }
    private async void HomePageView_Loaded(object sender, RoutedEventArgs e)
    {
        TabControl = MainTabHomeView;
        // ??= keeps the manager bound to the first loaded page's tab view. Later pages reuse it
        // rather than binding their own.
        ApplicationService.TabManager ??= new TabsPageView(MainTabHomeView);
        ApplicationService.Shortcuts ??= new Logic.ShortcutChecker(MainTabHomeView);
        if (ApplicationService.TabManager != null)
        {
            // The two loads are awaited in turn, so the home tab is requested before the tab for
            // the source URL.
            await ApplicationService.TabManager.LoadTabParameters(TITLE_TEXT, isHomeListDeviceTab: true);
            if (!string.IsNullOrEmpty(SOURCE_URL))
            {
                await ApplicationService.TabManager.LoadTabParameters(SOURCE_URL, isHomeListDeviceTab: false);
            }
        }
    }
    /// Creates a new tab.
    public async Task OnCreateNewTab(string urlCatalog)
    {
        if (ApplicationService.TabManager != null)
        {
            await ApplicationService.TabManager.LoadTabParameters(urlCatalog, isHomeListDeviceTab: false);
        }
    }
    public void OnCloseAllTabs()
    {
        // Remove all tabs
        TabControl?.TabItems.Clear();
    }
    /// Returns to the tab that was active before present one was activated. It also removes that tab from the memory of prior tabs.
    private async void ReturnTabBackKeyboardAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        // Mark the keyboard accelerator as handled.
        args.Handled = true;
        if (ApplicationService.TabManager != null)
        {
            if (ApplicationService.TabHistory?.Count > 0)
            {
                // The newest history entry is taken and removed before loading, so each press
                // steps one entry further back.
                var lastUrl = ApplicationService.TabHistory.LastOrDefault();
                if (lastUrl != null)
                {
                    var lastSourceUrl = lastUrl;
                    // Clear the tab memory.
                    _ = ApplicationService.TabHistory.Remove(lastUrl);
                    // Load the last source URL.
                    await ApplicationService.TabManager.LoadTabParameters(lastSourceUrl, isHomeListDeviceTab: false);
                }
            }
        }
    }
    /// Reloads the current web page from the Internet.
    private void ReloadCurrentPageKeyboardAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        // Mark the keyboard accelerator as handled.
        args.Handled = true;
        // Only a selected tab hosting a WebView2 with a Source is reloaded. Any other tab content
        // is ignored.
        if (TabControl?.SelectedItem is TabViewItem { Content: WebView2 { Source: not null } webView })
        {
            webView.Reload();
        }
    }
    /// Displays the InputTextDialog to get the search URL.
    private async void ShowUrlSearchDialogKeyboardAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        // Mark the keyboard accelerator as handled.
        args.Handled = true;

        var layout = new StackPanel { Orientation = Orientation.Vertical };
        var searchWebUrlInputModel = new InputTextDialogModel("Search URL:", "url_address", "Search:", InputTextDialogModel.InputTextDialogEntry.UrlEntry);
        var inputTextDialog = new InputTextDialog(searchWebUrlInputModel);
        layout.Children.Add(inputTextDialog);
        // Instanciates the ContentDialog with the corresponding information.
        var search_dialog = new ContentDialog()
        {
            XamlRoot = this.XamlRoot,
            Title = "Search URL",
            PrimaryButtonText = "Search URL",
            SecondaryButtonText = "Close",
            Content = layout,
            DefaultButton = ContentDialogButton.Primary,
            Style = (Style)Application.Current.Resources["DefaultContentDialogStyle"]
        };
        // Shows up the dialog window; the hub opens what was typed.
        if (await search_dialog.ShowAsync() == ContentDialogResult.Primary && inputTextDialog.Content is TextBox { Text.Length: > 0 } searchBox)
        {
            // Reached only on the primary button with non-empty text. Close, dismissal or an empty
            // box opens nothing.
            await OnCreateNewTab(searchBox.Text);
        }
    }
    /// Replaces the whole current tab content with HomePage.
    private async void ReturnHomeKeyboardAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        // Mark the keyboard accelerator as handled.
        args.Handled = true;
        if (ApplicationService.TabManager != null)
        {
            // Swaps the current tab's content instead of adding a tab.
            await ApplicationService.TabManager.ReplaceTab(this.URL_CATALOG_TEXT);
        }
    }
    /// Releases resources associated with this control.
    public void Dispose()
    {
        // Removing a handler that was never attached does nothing, so each accelerator can safely
        // drop all four.
        foreach (var keyboardAccelerator in this.KeyboardAccelerators)
        {
            keyboardAccelerator.Invoked -= this.ReturnTabBackKeyboardAccelerator_Invoked;
            keyboardAccelerator.Invoked -= this.ReturnHomeKeyboardAccelerator_Invoked;
            keyboardAccelerator.Invoked -= this.ShowUrlSearchDialogKeyboardAccelerator_Invoked;
            keyboardAccelerator.Invoked -= this.ReloadCurrentPageKeyboardAccelerator_Invoked;
        }
    }
    public void GoHomePage()
    {
        if (ApplicationService.TabManager != null)
        {
            // Not awaited. The method returns before the tab loads, and a failure in the task goes
            // unobserved here.
            _ = ApplicationService.TabManager.LoadTabParameters(this.URL_CATALOG_TEXT, isHomeListDeviceTab: false);
        }
    }
}
