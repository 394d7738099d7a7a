using Microsoft.UI.Xaml;
using rallaLio.Services;

namespace rallaLio;

/// <summary>
/// The application: it opens the main window, then fetches the startup settings.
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
        MainWindow = new dorvaTor.MainWindow(new ViewLifeTime());
        MainWindow.Activate();

        await ApplicationService.FetchStartupSettings();
    }
}
