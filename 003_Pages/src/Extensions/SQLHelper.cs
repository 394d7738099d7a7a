/*
 * Collects the web addresses of the current tab view's items and saves them through StorageHelper
 * under a fixed file name.
 */
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Services;

namespace rallaLio.Extensions
{
    /// <summary>
    /// Keeps the addresses of the home page's open tabs
    /// </summary>
    public class SQLHelper
    {
        public static SQLHelper Default { get; } = new SQLHelper();

        private readonly String tabsFileName = "myTabs";

        /// <summary>
        /// Static, but it takes an instance to read that instance's file name, so helper must not
        /// be null.
        /// </summary>
        public static Task SaveTabsAsync(SQLHelper helper)
        {
            var addresses = new List<String>();

            // With no tab manager or current tab, an empty address list is still passed to Save.
            foreach (object tab in ApplicationService.TabManager?.CurrentTab?.TabItems ?? new List<object>())
            {
                // Only tabs whose content is a WebView2 with a non-null Source are counted. Other
                // tabs are skipped.
                if (tab is TabViewItem { Content: WebView2 { Source: not null } webView })
                {
                    addresses.Add(webView.Source.AbsoluteUri);
                }
            }

            return new StorageHelper().Save(helper.tabsFileName, addresses);
        }
    }
}
