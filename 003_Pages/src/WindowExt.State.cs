using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using System;
using System.IO;
using Windows.Graphics;
using rallaLio;

public partial class WindowExt
{
    /// <summary>
    /// Calls back with the window that shows the element of that name, once there is one: the main window
    /// </summary>
    public static void WhenWindowCreated(string name, Action<object, EventArgs> created)
    {
        // If the main window already exists, the callback runs now. Otherwise it waits until
        // OnWindowCreated raises it.
        if (App.MainWindow is not null) created(App.MainWindow, EventArgs.Empty);
        else WindowCreated += created;
    }

    private static event Action<object, EventArgs> WindowCreated;

    /// <summary>Calls back those that waited for the main window, now that it exists</summary>
    public static void OnWindowCreated()
    {
        // Each waiting callback runs once. The event is cleared after it is raised, so a later
        // call does not repeat them.
        WindowCreated?.Invoke(App.MainWindow, EventArgs.Empty);
        WindowCreated = null;
    }

    /// <summary>Whether the window is hidden, as its visibility changes tell</summary>
    public bool IsHidden { get; private set; }

    public void SetIsHidden(bool hidden)
    {
        IsHidden = hidden;
    }

    /// <summary>The narrowest the user can make the window</summary>
    public int MinWidth
    {
        // Only an overlapped presenter has a minimum width. Under any other presenter this reads 0
        // and setting it does nothing.
        get => (appWindow.Presenter as OverlappedPresenter)?.PreferredMinimumWidth ?? 0;
        set { if (appWindow.Presenter is OverlappedPresenter presenter) presenter.PreferredMinimumWidth = value; }
    }

    /// <summary>
    /// Like MinWidth, this only acts under an overlapped presenter.
    /// </summary>
    public void SetMinSize(SizeInt32 size)
    {
        if (appWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.PreferredMinimumWidth = size.Width;
            presenter.PreferredMinimumHeight = size.Height;
        }
    }

    /// <summary>The app's icon on the window's title bar and task bar button</summary>
    public void SetIcon()
    {
        appWindow.SetIcon(Path.Combine(AppContext.BaseDirectory, "Assets", "AppIcon.ico"));
    }
}
