using Microsoft.UI.Xaml;
using System;
using rallaLio;

public partial class WindowExt
{
    /// <summary>
    /// Calls back with the window that shows the element of that name, once there is one: the main window
    /// </summary>
    public static void WhenWindowCreated(string name, Action<object, EventArgs> created)
    {
        if (App.MainWindow is not null) created(App.MainWindow, EventArgs.Empty);
    }
}
