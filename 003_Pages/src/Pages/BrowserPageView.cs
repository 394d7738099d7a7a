using Microsoft.UI.Xaml.Controls;

namespace rallaLio.Pages
{
    /// <summary>
    /// The browser of the home page: its tabs
    /// </summary>
    public class BrowserPageView
    {
        private readonly TabView tabView;

        /// <summary>
        /// Only the given TabView is kept.
        /// </summary>
        public BrowserPageView(TabView tabView)
        {
            this.tabView = tabView;
        }
    }
}
