using System;
using System.Linq;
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

    /// <summary>
    /// This is async void, so exceptions after the first await cannot be caught by the caller.
    /// </summary>
    protected override async void OnLaunched(LaunchActivatedEventArgs args)
    {
        // a second start hands what it was started with (its command line) to the running app
        string arguments = string.Join(" ", Environment.GetCommandLineArgs().Skip(1));
        // If the arguments were handed to a running instance, this start exits before creating any
        // window.
        if (!string.IsNullOrEmpty(arguments) && await UriSchemeHandler.SendAsync(arguments))
        {
            Exit();
            return;
        }

        // The page is shown first. Settings and arguments are applied only after the fetch
        // completes.
        MainWindow = new dorvaTor.MainWindow(new ViewLifeTime());
        WindowExt.OnWindowCreated();
        MainWindow.Content = new MainPage();
        MainWindow.Activate();

        await ApplicationService.FetchStartupSettings();

        MainPage.Current.ApplySettings();
        MainPage.Current.LoadArguments(arguments);
    }
}
