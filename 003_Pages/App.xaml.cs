using Microsoft.UI.Xaml;
using rallaLio.Handlers;
using rallaLio.Pages;
using rallaLio.Services;

namespace rallaLio;

/// <summary>
/// The application: it opens the main window with the main page, then fetches the startup settings.
/// </summary>
public partial class App : Application
{
    public static Window MainWindow { get; private set; }

    public App()
    {
        this.InitializeComponent();
    }

    protected override async void OnLaunched(LaunchActivatedEventArgs args)
    {
        // a second start hands what it was started with to the running app
        if (!string.IsNullOrEmpty(args.Arguments) && await UriSchemeHandler.SendAsync(args.Arguments))
        {
            Exit();
            return;
        }

        MainWindow = new dorvaTor.MainWindow(new ViewLifeTime());
        MainWindow.Content = new MainPage();
        MainWindow.Activate();

        await ApplicationService.FetchStartupSettings();
    }
}
