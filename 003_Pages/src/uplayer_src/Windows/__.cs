using CommunityToolkit.WinUI.UI;
using LibVLCSharp.Shared;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using rallaLio.Pages;
using Windows.Foundation;
using Windows.Graphics;
using WinRT.Interop;

namespace dorvaTor {
    public sealed partial class MainWindow : Window {

        private WindowController WindowHelper { get; set; }

        public LifeTime ViewLifeTime { get; set; }

        private ControllerPage CurrentControllerPage;

        private bool IsClosing;

        private SizeInt32 DefaultWindowSize { get; set; }

        public MainWindow(LifeTime lifeTime) {
            this.InitializeComponent();

            ViewLifeTime = lifeTime;

            WindowHelper = new WindowController(this);

            DefaultWindowSize = new SizeInt32(972, 657);

            WindowHelper.Resize(DefaultWindowSize, true);
            WindowHelper.ApplyBackdrop();
            WindowHelper.IsAlwaysOnTop = false;
            WindowHelper.ApplyTheme();
            WindowHelper.Title = "Main Window";
            WindowHelper.Opacity = 1.0;
            WindowHelper.Show();

            WindowHelper.AppWindow.Closing -= Appwindow_Closing;
            WindowHelper.AppWindow.Closing += Appwindow_Closing;

            Point position = WindowHelper.GetCenteredPosition();
            WindowHelper.MoveTo(position);

            if (!AppWindowTitleBar.IsCustomizationSupported())
                return;

            AppWindowTitleBar t = WindowHelper.AppWindow.TitleBar;
            t.ExtendsContentIntoTitleBar = true;
            t.IconShowOptions = IconShowOptions.HideIconAndSystemMenu;
            t.ButtonBackgroundColor = TitleBarButtonColors.ExtraExtraLightGray;
            t.ButtonInactiveBackgroundColor = TitleBarButtonColors.ExtraExtraLightGray;
            t.ButtonForegroundColor = TitleBarButtonColors.ExtraDarkGray;
            t.ButtonInactiveForegroundColor = TitleBarButtonColors.ExtraDarkGray;
            t.ButtonHoverBackgroundColor = TitleBarButtonColors.LightBlue;
        }

        private async void AppTitleBar_Loaded(object sender, RoutedEventArgs e) {
            if (AppWindowTitleBar.IsCustomizationSupported()) {
                await SetDragRegion(WindowHelper.AppWindow);
            }
        }

        private async void AppTitleBar_SizeChanged(object sender, SizeChangedEventArgs e) {
            await UpdateTitleBar();
        }

        public async Task UpdateTitleBar() {
            try {
                if (!AppWindowTitleBar.IsCustomizationSupported())
                    return;

                AppWindowTitleBar titleBar = WindowHelper.AppWindow.TitleBar;
                if (titleBar?.ExtendsContentIntoTitleBar == true) {
                    await SetDragRegion(WindowHelper.AppWindow);
                }
            }
            catch (Exception) {
            }
        }

        private async Task SetDragRegion(AppWindow appWindow) {
            if (appWindow == null)
                return;

            if (!AppWindowTitleBar.IsCustomizationSupported() || !appWindow.TitleBar.ExtendsContentIntoTitleBar)
                return;

            double scaleAdjustment = WindowHelper.GetScaleAdjustment();

            List<RectInt32> dragRects = new List<RectInt32>();

            await Task.Delay(50);

            int titleBarWidth = (int)AppTitleBar.ActualWidth;
            int captionWidth = (int)CaptionButtons.ActualWidth - 1;
            int dragWidth = Math.Abs(titleBarWidth - captionWidth);

            RectInt32 dragRect = default;
            dragRect.X = 0;
            dragRect.Y = 0;
            dragRect.Width = (int)(dragWidth * scaleAdjustment);
            dragRect.Height = (int)(AppTitleBar.ActualHeight * scaleAdjustment);
            dragRects.Add(dragRect);

            RectInt32[] dragRectsArray = dragRects.ToArray();

            appWindow.TitleBar?.SetDragRectangles(dragRectsArray);
        }
    }
}
