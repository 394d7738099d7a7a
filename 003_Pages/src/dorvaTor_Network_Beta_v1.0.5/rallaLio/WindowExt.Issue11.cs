using Microsoft.UI.Windowing;

public partial class WindowExt
{
    /// <summary>The narrowest the user can make the window</summary>
    public int MinWidth
    {
        get => (appWindow.Presenter as OverlappedPresenter)?.PreferredMinimumWidth ?? 0;
        set { if (appWindow.Presenter is OverlappedPresenter presenter) presenter.PreferredMinimumWidth = value; }
    }
}
