/*
 * Builds and shows the main window: it sets a fixed starting size, backdrop, theme, title and
 * opacity, centres the window and, where the platform allows, draws content into the title bar
 * with custom caption button colours. Closing from either the AppWindow or the Window sets
 * IsClosing, and from then on visibility changes no longer touch the title bar. When the title bar
 * loads, resizes or the window becomes visible, SetDragRegion recomputes one drag rectangle
 * covering the title bar minus the caption buttons.
 */
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using rallaLio;
using rallaLio.Pages;
using Windows.Foundation;
using Windows.Graphics;
using WinRT.Interop;

namespace dorvaTor {
    public sealed partial class MainWindow : Window {

        private WindowExt WindowHelper { get; set; }

        public ViewLifeTime ViewLifeTime { get; set; }

        private ControllerPage CurrentControllerPage;

        /// <summary>
        /// Set by both closing handlers and never reset, so once closing starts, visibility events
        /// no longer recompute the drag region.
        /// </summary>
        private bool IsClosing;

        private SizeInt32 DefaultWindowSize { get; set; }

        public MainWindow(ViewLifeTime lifeTime) {
            this.InitializeComponent();

            ViewLifeTime = lifeTime;

            WindowHelper = new WindowExt(this);

            DefaultWindowSize = new SizeInt32(972, 657);

            WindowHelper.SetWindowSize(DefaultWindowSize, true);
            WindowHelper.ApplyBackdrop();
            WindowHelper.IsAlwaysOnTop = false;
            WindowHelper.ApplyTheme();
            WindowHelper.Title("Main Window");
            WindowHelper.Opacity(100);
            WindowHelper.ShowWindow();

            // Removing before adding keeps Appwindow_Closing attached at most once.
            WindowHelper.appWindow.Closing -= Appwindow_Closing;
            WindowHelper.appWindow.Closing += Appwindow_Closing;

            Point position = WindowHelper.GetCenteredPosition();
            WindowHelper.SetWindowPosition(position);

            // Without title bar customization the constructor stops here and the default title bar
            // stays; the drag-region methods repeat this check.
            if (!AppWindowTitleBar.IsCustomizationSupported())
                return;

            AppWindowTitleBar titleBar = WindowHelper.appWindow.TitleBar;
            titleBar.ExtendsContentIntoTitleBar = true;
            titleBar.IconShowOptions = IconShowOptions.HideIconAndSystemMenu;
            titleBar.ButtonBackgroundColor = TitleBarButtonColors.ExtraExtraLightGray;
            titleBar.ButtonInactiveBackgroundColor = TitleBarButtonColors.ExtraExtraLightGray;
            titleBar.ButtonForegroundColor = TitleBarButtonColors.ExtraDarkGray;
            titleBar.ButtonInactiveForegroundColor = TitleBarButtonColors.ExtraDarkGray;
            titleBar.ButtonHoverBackgroundColor = TitleBarButtonColors.LightBlue;
        }

        private void Appwindow_Closing(AppWindow sender, AppWindowClosingEventArgs args) {
            IsClosing = true;
        }

        private void Window_Closed(object sender, WindowEventArgs args) {
            IsClosing = true;
        }

        private void Window_VisibilityChanged(object sender, WindowVisibilityChangedEventArgs args) {
            if (args.Visible && !IsClosing) {
                // The task is discarded; UpdateTitleBar catches every exception, so the discarded
                // task cannot fault.
                _ = UpdateTitleBar();
            }
        }

        private void OuterBtnClose_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private async void AppTitleBar_Loaded(object sender, RoutedEventArgs e) {
            if (AppWindowTitleBar.IsCustomizationSupported()) {
                await SetDragRegion(WindowHelper.appWindow);
            }
        }

        private async void AppTitleBar_SizeChanged(object sender, SizeChangedEventArgs e) {
            await UpdateTitleBar();
        }

        public async Task UpdateTitleBar() {
            // Any failure while updating the drag region is swallowed, leaving the previous drag
            // rectangles in place.
            try {
                if (!AppWindowTitleBar.IsCustomizationSupported())
                    return;

                AppWindowTitleBar titleBar = WindowHelper.appWindow.TitleBar;
                if (titleBar?.ExtendsContentIntoTitleBar == true) {
                    await SetDragRegion(WindowHelper.appWindow);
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

            double scaleAdjustment = WindowHelper.GetScaleAdjustmentHeight();

            List<RectInt32> dragRects = new List<RectInt32>();

            // The widths are read only after this 50 ms pause, so layout changes pending at the
            // call can land first.
            await Task.Delay(50);

            int titleBarWidth = (int)AppTitleBar.ActualWidth;
            int captionWidth = (int)CaptionButtons.ActualWidth - 1;
            // Example: title bar 972 wide and caption buttons 139 give captionWidth 138 and
            // dragWidth 834; Math.Abs keeps the width non-negative if the buttons are wider.
            int dragWidth = Math.Abs(titleBarWidth - captionWidth);

            RectInt32 dragRect = default;
            dragRect.X = 0;
            dragRect.Y = 0;
            // Both sides are scaled by the same factor and truncated, so 834 at 1.5 becomes 1251.
            dragRect.Width = (int)(dragWidth * scaleAdjustment);
            dragRect.Height = (int)(AppTitleBar.ActualHeight * scaleAdjustment);
            dragRects.Add(dragRect);

            RectInt32[] dragRectsArray = dragRects.ToArray();

            // The single rectangle starts at the left edge and replaces any earlier drag
            // rectangles, leaving the caption-button width at the right outside it.
            appWindow.TitleBar?.SetDragRectangles(dragRectsArray);
        }
    }
}
