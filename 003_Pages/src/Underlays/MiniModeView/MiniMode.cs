/*
 * Animates the app window in mini mode between a default position and a move-away position as the
 * mouse state changes. EnterMouseMiniWindowState chooses the direction, then MoveAppWindowTo or
 * ReturnMiniToDefaultPosition cancels any running move and starts a new one.
 * UpdateAppWindowPosition moves the window in steps of about 10 ms.
 */
using Microsoft.UI.Windowing;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI;
using Windows.Graphics;
using dorvaTor;
using rallaLio.Pages;

namespace rallaLio.Underlays.MiniModeView;

public partial class Handler
{
    private readonly MainWindow mainWindow;
    private readonly MainPage mainPage;
    private SizeInt32 _defaultSize;
    private PointInt32 _defaultPosition;
    private bool IsAppWindowResized;
    private bool isAtDefaultPosition;
    private CancellationTokenSource moveCancelSource;
    #nullable disable

    public Handler(MainWindow mainWindow, MainPage mainPage)
    {
        this.mainWindow = mainWindow;
        this.mainPage = mainPage;
    }

    /// <summary>
    /// Because this method is async void, the catch keeps exceptions from escaping. While a move is
    /// running, IsAppWindowResized makes any call return early, and isAtDefaultPosition blocks a
    /// repeated move in the same direction.
    /// </summary>
    private async void EnterMouseMiniWindowState(int enterState, int miniLayout)
    {
        try
        {
            if (IsCanExecutedAppWindow(enterState, miniLayout))
            {
                if (IsAppWindowResized || !isAtDefaultPosition)
                    return;
                // The flag is flipped before the await, so a call that arrives during the move
                // already sees the new state.
                isAtDefaultPosition = false;
                PointInt32 target = GetMoveAwayPosition(enterState, miniLayout);
                int duration = GetMoveDuration(target.X);
                await MoveAppWindowTo(target.X, target.Y, duration);
            }
            else
            {
                if (IsAppWindowResized || isAtDefaultPosition)
                    return;
                isAtDefaultPosition = true;
                await ReturnMiniToDefaultPosition();
            }
        }
        catch (Exception) { }
    }

    private async Task MoveAppWindowTo(int x, int y, int duration)
    {
        CancelAppWindowMove();
        // Each move gets a fresh source, so cancelling the previous move does not stop this one.
        moveCancelSource = new CancellationTokenSource();
        await UpdateAppWindowPosition(x, y, duration, moveCancelSource.Token);
    }

    private async Task ReturnMiniToDefaultPosition()
    {
        CancelAppWindowMove();
        moveCancelSource = new CancellationTokenSource();
        int duration = GetMoveDuration(DefaultPosition.X);
        await UpdateAppWindowPosition(DefaultPosition.X, DefaultPosition.Y, duration, moveCancelSource.Token);
    }

    private async Task UpdateAppWindowPosition(int x, int y, int duration, CancellationToken cancellationToken)
    {
        IsAppWindowResized = true;
        AppWindow appWindow = mainWindow.AppWindow;
        int startX = appWindow.Position.X;
        int startY = appWindow.Position.Y;
        // For example, a duration of 250 gives 25 steps; any duration under 20, including 0, gives
        // one step.
        int steps = Math.Max(1, duration / 10);
        for (int step = 1; step <= steps; step++)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            // The result of InversedDouble is rounded to whole pixels, because Move takes integer
            // points.
            int stepX = (int)Math.Round(InversedDouble(startX, x, step, steps));
            int stepY = (int)Math.Round(InversedDouble(startY, y, step, steps));
            appWindow.Move(new PointInt32(stepX, stepY));
            await Task.Delay(10);
        }
        // Intermediate points are rounded, so this final Move makes sure the window lands exactly
        // on the target. It runs only when the move was not cancelled.
        appWindow.Move(new PointInt32(x, y));
        IsAppWindowResized = false;
    }

    private SizeInt32 DefaultSize
    {
        get => _defaultSize;
        set
        {
            _defaultSize = value;
        }
    }
    /// <summary>
    /// This is the target that ReturnMiniToDefaultPosition animates back to.
    /// </summary>
    private PointInt32 DefaultPosition
    {
        get => _defaultPosition;
        set
        {
            _defaultPosition = value;
        }
    }
}
