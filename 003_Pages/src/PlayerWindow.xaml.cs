/*
 * Sets up a secondary player window: it sizes, titles and centers it, then draws content into a
 * title bar with transparent buttons and no icon. The first close request is cancelled and a
 * notification is shown. After three seconds a flag is set and Close is called again. The Closed
 * event then calls Dispose.
 */
using System;
using System.Threading.Tasks;

using Microsoft.UI.Xaml.Controls;

using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using WinRT.Interop;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Text;
using Windows.Storage;
using Windows.UI;
using rallaLio.Views;
using rallaLio.Helpers;
using rallaLio.Pages;
using System.Threading.Channels;

namespace rallaLio
{
    public sealed partial class PlayerWindow : Window, IDisposable
    {
        private readonly Page returnPage;
        private readonly WinConfigs winConfigs;

        public PlayerWindow(Page retour, WinConfigs winc)
        {
            this.InitializeComponent();

            returnPage = retour;
            winConfigs = winc;

            WindowHelper = new WindowExt(this);
            WindowHelper.SetWindowSize(new Windows.Graphics.SizeInt32(1000, 800), false);

            string appTitle = GetAppTitleFromSystem();
            WindowHelper.Title(appTitle);
            WindowHelper.CenterOnScreen();

            var titleBar = WindowHelper.appWindow.TitleBar;
            titleBar.ExtendsContentIntoTitleBar = true;
            WindowHelper.appWindow.TitleBar.IconShowOptions = IconShowOptions.HideIconAndSystemMenu;
            titleBar.ButtonBackgroundColor = titleBar.ButtonInactiveBackgroundColor = Microsoft.UI.Colors.Transparent;

            // Removing the handler before adding it keeps a single subscription, so the closing
            // logic cannot run twice for one request.
            WindowHelper.appWindow.Closing -= AppWindow_Closing;
            WindowHelper.appWindow.Closing += AppWindow_Closing;

            this.Closed -= Window_Closed;
            this.Closed += Window_Closed;
        }

       
        private async void AppWindow_Closing(AppWindow sender, AppWindowClosingEventArgs args)
        {
            if (IsFlyoutClosed)
            {
                args.Cancel = false;
                return;
            }

            // Cancel has to be set before the first await, because the caller reads it as soon as
            // the handler yields.
            args.Cancel = true;
            await CloseWindowAsync();
        }

        private async Task CloseWindowAsync()
        {
            WindowHelper.Notifier.ShowNotification();
            await Task.Delay(millisecondsDelay: 3000);
            // The flag is set before Close, so a repeated Closing event is let through instead of
            // starting another delayed cycle.
            IsFlyoutClosed = true;
            this.Close();
        }

        private void Window_Closed(object sender, WindowEventArgs args) => Dispose();

        private void OnWindowThemeChanged(object sender, Microsoft.UI.Xaml.ElementTheme obj)
        {
            ThemeHelper.RootTheme = obj;
        }

        private string GetAppTitleFromSystem()
        {
            // Packaged runs use the package display name, other runs use the fixed name; the ??
            // also catches a null display name.
            return (Pages.Functions.IsMSIXPackage() ? Windows.ApplicationModel.Package.Current.DisplayName : null) ?? "RallaLio";
        }

        private void ContentPage()
        {
            // Navigation happens only when the frame is empty, so repeated calls keep the page
            // that is already shown.
            if (ContentFrame.Content == null) ContentFrame.Navigate(typeof(FavoritePageView));
        }

        private WindowExt WindowHelper { get; set; }

        private Microsoft.UI.Xaml.Controls.Frame ContentFrame { get; set; }

        private Type CurrentTypePage { get; set; }

        private bool IsFlyoutClosed { get; set; }
    }
}
