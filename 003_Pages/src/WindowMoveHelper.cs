using System;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Windows.Graphics;

namespace rallaLio
{
    /// <summary>
    /// Keeps a window at the bottom right of its screen's work area while it is started: the video window's auto position
    /// </summary>
    public class WindowMoveHelper
    {
        private readonly WindowExt _windowHelper;
        private readonly DispatcherQueueTimer _timer;

        public WindowMoveHelper(WindowExt windowHelper, DispatcherQueue dispatcherQueue)
        {
            _windowHelper = windowHelper;
            _timer = dispatcherQueue.CreateTimer();
            // On every 500 ms tick the window is moved back to the corner, so moving it by hand
            // lasts only until the next tick.
            _timer.Interval = TimeSpan.FromMilliseconds(500);
            _timer.Tick += (sender, args) => MoveToCorner();
        }

        public void Start() => _timer.Start();

        public void Stop() => _timer.Stop();

        private void MoveToCorner()
        {
            // A hidden window is left where it is. IsHidden is only what SetIsHidden last set.
            if (_windowHelper.IsHidden) return;

            DisplayArea area = DisplayArea.GetFromWindowId(_windowHelper.windowId, DisplayAreaFallback.Nearest);
            SizeInt32 size = _windowHelper.appWindow.Size;
            // Bottom right of the work area. Example: a 1920x1040 work area at 0,0 and a 480x270
            // window give 1440, 770.
            _windowHelper.appWindow.Move(new PointInt32(area.WorkArea.X + area.WorkArea.Width - size.Width, area.WorkArea.Y + area.WorkArea.Height - size.Height));
        }
    }
}
