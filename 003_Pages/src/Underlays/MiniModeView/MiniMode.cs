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
    private SizeInt32 __miniDefSize;
    private PointInt32 __miniDefPosition;
    private bool IsAppWindowResized;
    private bool isenterski;
    private CancellationTokenSource enterminiskiAppWindowCancelSource;
    #nullable disable

    public Handler(MainWindow mainWindow, MainPage mainPage)
    {
        this.mainWindow = mainWindow;
        this.mainPage = mainPage;
    }

    private async void EnterMouseMiniWindowState(int enterState, int miniLayout1)
    {
        try
        {
            if (IsCanExecutedAppWindow(enterState, miniLayout1))
            {
                if (IsAppWindowResized || !isenterski)
                    return;
                isenterski = false;
                PointInt32 target = GetMoveAwayPosition(enterState, miniLayout1);
                int round_pos_default = GetMoveDuration(target.X);
                await MoveAppWindowTo(target.X, target.Y, round_pos_default);
            }
            else
            {
                if (IsAppWindowResized || isenterski)
                    return;
                isenterski = true;
                await ReturnMiniToDefaultPosition();
            }
        }
        catch (Exception) { }
    }

    private async Task MoveAppWindowTo(int x, int y, int rounded)
    {
        CancelAppWindowMove();
        enterminiskiAppWindowCancelSource = new CancellationTokenSource();
        await UpdateAppWindowPosition(x, y, rounded, enterminiskiAppWindowCancelSource.Token);
    }

    private async Task ReturnMiniToDefaultPosition()
    {
        CancelAppWindowMove();
        enterminiskiAppWindowCancelSource = new CancellationTokenSource();
        int rounded = GetMoveDuration(DefaultPosition.X);
        await UpdateAppWindowPosition(DefaultPosition.X, DefaultPosition.Y, rounded, enterminiskiAppWindowCancelSource.Token);
    }

    private async Task UpdateAppWindowPosition(int x, int y, int rounded, CancellationToken cancellationToken)
    {
        IsAppWindowResized = true;
        AppWindow appWindow = mainWindow.AppWindow;
        int startX = appWindow.Position.X;
        int startY = appWindow.Position.Y;
        int steps = Math.Max(1, rounded / 10);
        for (int loop_rounded = 1; loop_rounded <= steps; loop_rounded++)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                IsAppWindowResized = false;
                break;
            }
            int add_param_refYX = (int)Math.Round(InversedDouble(startX, x, loop_rounded, steps));
            int add_param_refXY = (int)Math.Round(InversedDouble(startY, y, loop_rounded, steps));
            appWindow.Move(new PointInt32(add_param_refYX, add_param_refXY));
            await Task.Delay(10);
        }
        appWindow.Move(new PointInt32(x, y));
        IsAppWindowResized = false;
    }

    private SizeInt32 DefaultSize
    {
        get => __miniDefSize;
        set
        {
            __miniDefSize = value;
        }
    }
    private PointInt32 DefaultPosition
    {
        get => __miniDefPosition;
        set
        {
            __miniDefPosition = value;
        }
    }
}
