using Microsoft.UI.Windowing;
using System;
using Windows.Graphics;

namespace rallaLio.Underlays.MiniModeView;

public partial class Handler
{
    /// <summary>
    /// The main window has its mini layout: where it stands now is where it comes back to
    /// </summary>
    public void Start()
    {
        DefaultPosition = mainWindow.AppWindow.Position;
        isAtDefaultPosition = true;
    }

    /// <summary>
    /// The pointer entered or left the window
    /// </summary>
    public void OnPointer(bool entered, bool miniLayout) => EnterMouseMiniWindowState(entered ? 1 : 0, miniLayout ? 1 : 0);

    // The pointer is over the mini window, in the mini layout: it moves out of the way
    private bool IsCanExecutedAppWindow(int enterState, int miniLayout)
    {
        return enterState != 0 && miniLayout != 0;
    }

    // Beside its mini position, by its width
    private PointInt32 GetMoveAwayPosition(int enterState, int miniLayout)
    {
        AppWindow appWindow = mainWindow.AppWindow;
        // E.g. from (100, 50) with a width of 400 it moves to (500, 50), one width aside.
        return new PointInt32(DefaultPosition.X + appWindow.Size.Width, DefaultPosition.Y);
    }

    // A millisecond a pixel from where the window stands
    private int GetMoveDuration(int x)
    {
        // E.g. 400 pixels away gives 400 ms, run as 40 steps of 10 ms.
        return Math.Abs(x - mainWindow.AppWindow.Position.X);
    }

    private void CancelAppWindowMove()
    {
        moveCancelSource?.Cancel();
    }

    // From start to end, fast first then slower
    private static double InversedDouble(int start, int end, int step, int steps)
    {
        double left = 1 - (double)step / steps;
        // Eases out: with 10 steps, step 5 from 0 to 400 gives 300; the last step lands exactly on
        // end.
        return start + (end - start) * (1 - left * left);
    }
}
