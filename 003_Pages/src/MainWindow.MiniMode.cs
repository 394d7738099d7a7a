using Microsoft.UI.Windowing;
using rallaLio.Pages;
using rallaLio.Underlays.MiniModeView;

namespace dorvaTor {
    public sealed partial class MainWindow {

        private Handler MiniMode { get; set; }

        private int MainMinWidth { get; set; }

        /// <summary>
        /// The mini mode: the window shows the controller page of the player it keeps, in its mini layout, and moves out of the pointer's way;
        /// once the controller leaves its mini layout, the main page comes back
        /// </summary>
        public void ShowMiniMode() {
            // Mini mode starts only from the main page, which is handed to the handler below and
            // brought back when mini mode ends.
            if (Content is not MainPage mainPage)
                return;

            // The controller page is made once and kept, so its pointer handlers are attached only
            // once. They read MiniMode at call time and do nothing while it is null.
            if (CurrentControllerPage == null) {
                CurrentControllerPage = new ControllerPage(WindowHelper, ViewLifeTime, DefaultWindowSize);
                CurrentControllerPage.PointerEntered += (_, _) => MiniMode?.OnPointer(true, CurrentControllerPage.IsToggleFullScreen());
                CurrentControllerPage.PointerExited += (_, _) => MiniMode?.OnPointer(false, CurrentControllerPage.IsToggleFullScreen());
            }

            // The main minimum width is saved here and restored when mini mode ends. Zero lets the
            // window shrink to the mini layout.
            MainMinWidth = WindowHelper.MinWidth;
            WindowHelper.MinWidth = 0;
            Content = CurrentControllerPage;
            MiniMode = new Handler(this, mainPage);
            // This is subscribed before the toggle below, so the resize that the toggle causes is
            // already handled.
            AppWindow.Changed += MiniMode_WindowChanged;
            CurrentControllerPage.toggleFullScreen();
        }

        private void MiniMode_WindowChanged(AppWindow sender, AppWindowChangedEventArgs args) {
            if (!args.DidSizeChange)
                return;

            // While the controller stays in its mini layout, every resize restarts the handler.
            // Otherwise the handler is dropped and the main page and minimum width come back.
            if (CurrentControllerPage.IsToggleFullScreen()) {
                MiniMode.Start();
                return;
            }

            AppWindow.Changed -= MiniMode_WindowChanged;
            MiniMode = null;
            Content = MainPage.Current;
            WindowHelper.MinWidth = MainMinWidth;
        }
    }
}
