using System;
using System.Threading.Tasks;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Views.Dialogs;

namespace rallaLio.Logic
{
    /// <summary>
    /// The app around a video window: the main window it navigates back to, and the dialog that keeps its item as a favourite
    /// </summary>
    public class PlayerShell
    {
        private readonly VideoLogic _session;

        public PlayerShell(VideoLogic session)
        {
            _session = session;
        }

        public PlayerNavigator Navigator { get; } = new PlayerNavigator();

        public FavoriteDialog CreateFavoriteDialog(string title)
        {
            // With no channel, URL and ORIGIN_URL are null and ServiceType falls back to URL.
            ServiceDatumModel channel = _session.METADATA.VideoItemChannel;
            // Date is the local time when the dialog is created, not when it is confirmed.
            FavoriteModel favorite = new FavoriteModel { Title = _session.TITLE, URL = channel?.Source, ORIGIN_URL = channel?.Source, ServiceType = channel?.Service ?? Enums.ServicesEnum.URL, VideoUrlId = _session.ID, Date = DateTime.Now };
            return new FavoriteDialog(favorite, title);
        }
    }

    /// <summary>
    /// Takes the user from a video window to the main window, where the app's pages are
    /// </summary>
    public class PlayerNavigator
    {
        public Task NavigateAsync(string tag)
        {
            // The tag is ignored; this only focuses the main window, does nothing if there is
            // none, and completes at once.
            ApplicationService.MainPageControl?.handleWindowFocus();
            return Task.CompletedTask;
        }
    }
}
