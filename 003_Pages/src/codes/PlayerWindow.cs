using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;

namespace rallaLio
{
    public sealed partial class PlayerWindow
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

        public Task ShowAsync()
        {
            ContentFrame = new Frame();
            RootGrid.Children.Add(ContentFrame);
            ContentPage();
            Activate();
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            WindowHelper.appWindow.Closing -= AppWindow_Closing;
            Services.ApplicationService.Players.Remove(this);
        }
    }

    /// <summary>
    /// How a player window is set up
    /// </summary>
    public class WinConfigs
    {
    }
}
