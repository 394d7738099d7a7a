using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Pages;
using rallaLio.Requests;

namespace rallaLio
{
    public sealed partial class PlayerWindow : Core.ICommand
    {
        /// <summary>
        /// A player window for a media item (VideoMetadataModel) or a desktop window (WindowsModel)
        /// </summary>
        public PlayerWindow(object data, string title) : this(null, new WinConfigs())
        {
            Data = data;
            Title = title;
        }

        /// <summary>
        /// What the window plays
        /// </summary>
        public object Data { get; }

        /// <summary>
        /// Opens the window on the page that plays its item: the album page for an album, the stream player otherwise
        /// </summary>
        public Task ShowAsync()
        {
            ContentFrame = new Frame();
            RootGrid.Children.Add(ContentFrame);
            StartSession();
            // Session is null when StartSession has no implementation, since an unimplemented
            // partial method is never called. This path returns before Activate, so this window
            // stays hidden.
            if (Data is VideoMetadataModel { IsAlbum: false } video && Session is not null)
                return ShowVideoWindowAsync(video);
            // Data that is not a VideoMetadataModel, such as a WindowsModel, leaves the frame
            // empty here.
            if (Data is VideoMetadataModel metadata)
                ContentFrame.Content = metadata.IsAlbum ? new VideoPlayerPageView(metadata, App.MainWindow as dorvaTor.MainWindow) : new PlayerPageView(metadata, this);
            ContentPage();
            Activate();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The session of what the window plays, when the session's part is in the build
        /// </summary>
        partial void StartSession();

        /// <summary>
        /// Plays another address, which the player page asked for, in this window
        /// </summary>
        public async Task ExecuteAsync(string url, ServicesEnum service)
        {
            VideoMetadataModel metadata = await new VideoRequest(url).Request();
            // A request that yields nothing leaves the current page playing.
            if (metadata is null)
                return;
            // With a video window open, the new page goes there. Otherwise the old page is
            // disposed before it is replaced.
            if (Session?.VideoWindow is VideoPlayerWindow window)
            {
                window.ShowPage(new PlayerPageView(metadata, this));
                return;
            }
            (ContentFrame.Content as IDisposable)?.Dispose();
            ContentFrame.Content = new PlayerPageView(metadata, this);
        }

        public void Dispose()
        {
            WindowHelper.appWindow.Closing -= AppWindow_Closing;
            (ContentFrame?.Content as IDisposable)?.Dispose();
            // The entry in OpenedPaths is keyed by Title, so the title must not change after the
            // window opens.
            Services.ApplicationService.Players.Remove(this);
            Services.ApplicationService.OpenedPaths.Remove(Title);
            // VideoWindow is cleared before Close. Closing raises Closed, which calls Dispose
            // again, and that second run finds no window left to close.
            VideoPlayerWindow window = Session?.VideoWindow;
            if (Session is not null)
                Session.VideoWindow = null;
            window?.Close();
        }
    }

    /// <summary>
    /// How a player window is set up
    /// </summary>
    public class WinConfigs
    {
    }
}
