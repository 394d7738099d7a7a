using Microsoft.UI.Xaml;

namespace rallaLio;

/// <summary>
/// The application: it opens the main window.
/// </summary>
public partial class App : Application
{
    public static Window MainWindow { get; private set; }

    public App()
    {
        this.InitializeComponent();
    }

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        MainWindow = new dorvaTor.MainWindow(new ViewLifeTime());
        MainWindow.Activate();
    }
}
