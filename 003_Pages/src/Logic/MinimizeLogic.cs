using rallaLio.Pages;

namespace rallaLio.Logic
{
    /// <summary>
    /// The shortcuts that close the tabs or put the app away
    /// </summary>
    public class MinimizeLogic
    {
        public void CloseAll()
        {
            HomePageView.Current?.OnCloseAllTabs();
        }

        public void MinimizeWindow()
        {
            new WindowExt(App.MainWindow).Minimize();
        }
    }
}
