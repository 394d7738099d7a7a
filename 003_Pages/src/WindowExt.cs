/*
 * Wraps a WinUI 3 window with helpers for its size, position, presenter mode, opacity, theme,
 * backdrop and notifications. The constructor resolves the native window handle, then its
 * WindowId, then the AppWindow, and most other members work through one of these. Most helpers go
 * through AppWindow and its OverlappedPresenter, while opacity, z-order placement, focus and DPI
 * lookup call user32 and Shcore through P/Invoke. Settings tied to the presenter take effect only
 * while the current presenter is an OverlappedPresenter, and otherwise do nothing.
 */
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Threading.Tasks;
using Windows.Graphics.Display;
using System.Runtime.InteropServices;
using Windows.Foundation;
using Windows.Graphics;
using WinRT.Interop;

public partial class WindowExt
{
    [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
    private static extern int SetWindowLong(IntPtr windowHandle, int nIndex, int dwNewLong);
    [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
    private static extern int GetWindowLong(IntPtr windowHandle, int nIndex);
    [DllImport("user32.dll", EntryPoint = "SetLayeredWindowAttributes", SetLastError = true)]
    private static extern bool SetLayeredWindowAttributes(IntPtr windowHandle, uint crKey, byte bAlpha, uint dwFlags);
    [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
    static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
    [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);
    [DllImport("user32.dll", EntryPoint = "SetWindowPlacement")]
    private static extern bool SetWindowPlacement(nint hWnd, [In] ref WINDOWPLACEMENT lpwndpl);
    [DllImport("user32.dll", EntryPoint = "GetWindowPlacement")]
    private static extern bool GetWindowPlacement(nint hWnd, out WINDOWPLACEMENT lpwndpl);
    [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
    private static extern bool GetCursorPos(out POINT lpPoint);
    [DllImport("User32.dll", EntryPoint = "MonitorFromWindow")]
    private static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);
    [DllImport("Shcore.dll", EntryPoint = "GetDpiForMonitor")]
    private static extern int GetMonitorDpi(IntPtr hmonitor, int dpiType, out uint dpiX, out uint dpiY);
    public IntPtr hWnd { get; set; }
    public WindowId windowId { get; set; }
    public AppWindow appWindow { get; set; }
    /// <summary>
    /// Mirrors the Win32 WINDOWPLACEMENT layout, so field order and types must stay as they are;
    /// length must hold the struct size before the struct is passed to GetWindowPlacement or
    /// SetWindowPlacement.
    /// </summary>
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    };
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
    /// <summary>
    /// COM interface through which a WinUI window exposes its native HWND.
    /// </summary>
    [ComImport]
    [Guid("EECDBF0E-BAE9-4CB6-A68E-9598E1CB57BB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IWindowNative
    {
        IntPtr WindowHandle { get; }
    }
    public OverlappedPresenter overlappedPreset;
    private readonly Window _window;
    public enum SetWindowLongIndex { GWL_STYLE = -16 }
    public enum WINDOWSTYLE { WS_VISIBLE = 0x10000000 }
    /// <summary>
    /// Builds the chain handle, then WindowId, then AppWindow, each from the one before. _window is
    /// null when the argument is not a Window, which leaves ApplyBackdrop and ApplyTheme as no-ops.
    /// </summary>
    public WindowExt(object window)
    {
        _window = window as Window;
        hWnd = WindowNative.GetWindowHandle(window);
        windowId = Win32Interop.GetWindowIdFromWindow(hWnd);
        appWindow = AppWindow.GetFromWindowId(windowId);
    }
    private void SystemTheme()
    {
        SetWindowLong(hWnd, (int)SetWindowLongIndex.GWL_STYLE, (int)WINDOWSTYLE.WS_VISIBLE);
    }
    public void Opacity(double opacity)
    {
        // Maps a percentage to an alpha byte: 50 gives 127.5, which Convert.ToByte rounds to 128,
        // and 100 gives 255. Inputs above 100 or below 0 fall outside the byte range and make
        // Convert.ToByte throw.
        byte value = Convert.ToByte(opacity / 100 * 255);

        // Flag 0x02 is LWA_ALPHA, so only the alpha value is applied and the colour key is
        // ignored; the effect shows only on a window with the layered extended style.
        SetLayeredWindowAttributes(hWnd, 0x00FF00FF, value, 0x02);
    }
    /// <summary>
    /// async void, so callers cannot await it and any exception is raised on the synchronization
    /// context. The size is read before the one-millisecond delay, then shrunk by one pixel and
    /// restored, giving two size changes that end at the original size, before the presenter is set
    /// back to Overlapped.
    /// </summary>
    async public void SwitchToWindow()
    {
        var size = appWindow.Size;
        await Task.Delay(1);
        appWindow.Resize(new SizeInt32(size.Width - 1, size.Height - 1));
        appWindow.Resize(size);
        appWindow.SetPresenter(AppWindowPresenterKind.Overlapped);
    }
    public void SetWindowSize(SizeInt32 size)
    {
        appWindow.Resize(size);
    }
    public void SetWindowSize(SizeInt32 size, bool overlapped = false)
    {
        // Always passes through a fixed 1366 by 769 size before applying the requested one.
        appWindow.Resize(new SizeInt32(1366, 769));
        appWindow.Resize(size);
    }

    public void CenterOnScreen()
    {
        DisplayArea displayArea = DisplayArea.GetFromWindowId(windowId, DisplayAreaFallback.Nearest);
        if (displayArea is not null)
        {
            var CenteredPosition = appWindow.Position;
            // Integer division centres within the work area and keeps its offset; for a work area
            // at X 0, 1920 wide, and a 1280-wide window, X becomes 320.
            CenteredPosition.X = displayArea.WorkArea.X + (displayArea.WorkArea.Width - appWindow.Size.Width) / 2;
            CenteredPosition.Y = displayArea.WorkArea.Y + (displayArea.WorkArea.Height - appWindow.Size.Height) / 2;
            appWindow.Move(CenteredPosition);
        }
    }
    public void Minimize()
    {
        appWindow.Hide();
    }
    public double GetScaleAdjustmentHeight()
    { // Scaling
        // Flag 2 is MONITOR_DEFAULTTONEAREST, so a monitor is returned even when the window lies
        // off every screen.
        var monitor = MonitorFromWindow(hWnd, 0x00000002);
        if (monitor == IntPtr.Zero) { return 1.0; }
        // dpiType 0 requests the effective DPI; only the horizontal value is kept.
        var hResult = GetDpiForMonitor(monitor, 0, out uint x, out _);
        if (hResult != 0) { return 1.0; }

        // 96 DPI is the 100% baseline, so 144 DPI gives 1.5; both failure paths above fall back to
        // 1.0.
        return x / 96.0;
    }
    public Point GetWindowPosition()
    {
        return new Point(appWindow.Position.X, appWindow.Position.Y);
    }
    public void SetWindowPosition(Point point)
    {
        // Flag 0x0001 is SWP_NOSIZE, so the zero width and height are ignored and only the
        // position changes. HWND_TOP also raises the window in z-order. Fractional coordinates are
        // truncated by the int casts.
        SetWindowPos(hWnd, HWND_TOP, (int)point.X, (int)point.Y, 0, 0, 0x0001);
    }
    [DllImport("Shcore.dll", EntryPoint = "GetDpiForMonitor", SetLastError = true)]
    internal static extern int GetDpiForMonitor(IntPtr hmonitor, int dpiType, out uint dpiX, out uint dpiY);
    public void Focus()
    {
        SetForegroundWindow(hWnd);
    }
    public void Title(string title = "dorvaTor Player")
    {
        appWindow.Title = title;
    }
    public void ShowWindow()
    {
        appWindow.Show();
    }
    public void FullScreen(bool fullscreen)
    {
        // Restores full alpha (255) before the presenter changes.
        Opacity(100);
        if (fullscreen)
        {
            // Stores the current presenter in the public field; the value is null if the presenter
            // is not overlapped.
            overlappedPreset = appWindow.Presenter as OverlappedPresenter;
            appWindow.SetPresenter(AppWindowPresenterKind.FullScreen);
        }
        else
            appWindow.SetPresenter(AppWindowPresenterKind.Default);
        // Centres the window in the work area after the presenter switch, using the same
        // arithmetic as CenterOnScreen.
        var displayArea = DisplayArea.GetFromWindowId(windowId, DisplayAreaFallback.Nearest);
        if (displayArea is not null)
        {
            var size = new SizeInt32(displayArea.WorkArea.Width, displayArea.WorkArea.Height);
            var CenteredPosition = appWindow.Position;
            CenteredPosition.X = displayArea.WorkArea.X + (size.Width - appWindow.Size.Width) / 2;
            CenteredPosition.Y = displayArea.WorkArea.Y + (size.Height - appWindow.Size.Height) / 2;
            appWindow.Move(CenteredPosition);
        }
    }
    public bool IsAlwaysOnTop
    {
        // Reads false whenever the presenter is not an OverlappedPresenter; the setter then does
        // nothing.
        get => (appWindow.Presenter as OverlappedPresenter)?.IsAlwaysOnTop ?? false;
        set { if (appWindow.Presenter is OverlappedPresenter presenter) presenter.IsAlwaysOnTop = value; }
    }
    public void ApplyBackdrop()
    {
        if (_window is not null) _window.SystemBackdrop = new MicaBackdrop();
    }
    public void ApplyTheme()
    {
        // Copies the application theme onto the root element; nothing happens if the content is
        // not a FrameworkElement.
        if (_window?.Content is FrameworkElement root)
            root.RequestedTheme = Application.Current.RequestedTheme == ApplicationTheme.Dark ? ElementTheme.Dark : ElementTheme.Light;
    }
    /// <summary>
    /// Each read creates a new notifier around the same AppWindow.
    /// </summary>
    public WindowNotifier Notifier => new WindowNotifier(appWindow);
    public sealed class WindowNotifier
    {
        private readonly AppWindow _appWindow;
        public WindowNotifier(AppWindow appWindow) { _appWindow = appWindow; }
        /// <summary>A notification that the window is closing</summary>
        public void ShowNotification()
        {
            // Shows two text lines, the current window title and then "Closing".
            Microsoft.Windows.AppNotifications.AppNotificationManager.Default.Show(
                new Microsoft.Windows.AppNotifications.Builder.AppNotificationBuilder().AddText(_appWindow.Title).AddText("Closing").BuildNotification());
        }
    }
    public void RemoveMinimizeButton()
    {
        if (appWindow.Presenter is OverlappedPresenter presenter) presenter.IsMinimizable = false;
    }
    public void RemoveMaximizeButton()
    {
        if (appWindow.Presenter is OverlappedPresenter presenter) presenter.IsMaximizable = false;
    }
    public void SetIsResizable(bool resizable)
    {
        if (appWindow.Presenter is OverlappedPresenter presenter) presenter.IsResizable = resizable;
    }
    public Point GetCenteredPosition()
    {
        DisplayArea displayArea = DisplayArea.GetFromWindowId(windowId, DisplayAreaFallback.Nearest);
        if (displayArea is null) return GetWindowPosition();
        // Unlike CenterOnScreen, the work area's X and Y offset is not added, so the point is
        // relative to the work area's origin; integer division happens before the conversion to
        // double.
        return new Point((displayArea.WorkArea.Width - appWindow.Size.Width) / 2, (displayArea.WorkArea.Height - appWindow.Size.Height) / 2);
    }
    /// <summary>
    /// A zero handle for the hWndInsertAfter argument places the window at the top of the z-order.
    /// </summary>
    private static readonly IntPtr HWND_TOP = IntPtr.Zero;
}
