using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Controls;
using rallaLio.Services;

namespace rallaLio.Pages
{
    public partial class TabsPageView
    {
        private const string YouTubeAddress = "https://www.youtube.com/";

        /// <summary>
        /// The page each tab shows, by its tab
        /// </summary>
        public static Dictionary<object, object> Profile { get; } = new Dictionary<object, object>();

        /// <summary>
        /// Opens a tab: an address as it is, a name (a title, a @channel) at its YouTube page
        /// </summary>
        public Task LoadTabParameters(String text, bool isHomeListDeviceTab)
        {
            return AddPage(Address(text), isHomeListDeviceTab);
        }

        /// <summary>
        /// Shows an address or a name in the selected tab instead of its page, or in a new tab when none is selected
        /// </summary>
        public Task ReplaceTab(String text)
        {
            // Only a selected tab that holds a NuitkaAudioPlayerPageView navigates in place. Any
            // other content gets a new tab.
            if (CurrentTab?.SelectedItem is TabViewItem { Content: NuitkaAudioPlayerPageView page })
            {
                return page.NavigateAsync(Address(text));
            }

            return LoadTabParameters(text, false);
        }

        private static string Address(String text) => Uri.TryCreate(text, UriKind.Absolute, out _) ? text : YouTubeAddress + text;

        private object CreatePage(CustomTabViewItem sticker, bool AddLocal)
        {
            var page = new NuitkaAudioPlayerPageView();

            Profile[sticker] = page;

            return page;
        }

        private void InitializeEvents()
        {
            CurrentTab.AddTabButtonClick += OnAddTabButtonClick;
            CurrentTab.TabItemsChanged += OnTabCollectionChanged;
            CurrentTab.TabCloseRequested += (sender, args) =>
            {
                // The Profile entry is dropped before the tab closes, so the dictionary does not
                // keep the page alive.
                Profile.Remove(args.Tab);
                CloseTab(args.Tab);
            };
            CurrentTab.SelectionChanged += OnTabSelectionChanged;
        }

        // The tab that was active goes to the memory of prior tabs
        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (object tab in e.RemovedItems)
            {
                // Only tab items whose content is a WebView2 with a Source are recorded.
                if (tab is TabViewItem { Content: WebView2 { Source: not null } webView })
                {
                    ApplicationService.TabHistory.Add(webView.Source.AbsoluteUri);
                }
            }
        }
    }
}
