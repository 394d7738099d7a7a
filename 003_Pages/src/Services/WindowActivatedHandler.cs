using Microsoft.UI.Xaml;
using rallaLio.Pages;

namespace rallaLio.Services
{
    /// <summary>
    /// Refreshes the main page's title bar when its window comes back to the front
    /// </summary>
    public class WindowActivatedHandler
    {
        private readonly MainPage _page;

        public WindowActivatedHandler(MainPage page)
        {
            _page = page;
            // Never detached, so the window keeps this handler, and with it the page, alive.
            App.MainWindow.Activated += MainWindow_Activated;
        }

        private async void MainWindow_Activated(object sender, WindowActivatedEventArgs args)
        {
            // Activation by code and by pointer both refresh.
            if (args.WindowActivationState != WindowActivationState.Deactivated)
                await _page.UpdateDragRegion();
        }
    }
}
