using Authenticate.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace rallaLio
{
    /// <summary>
    /// The channel of the item a video window plays: its name, and the buttons to open it, chat, follow and rate
    /// </summary>
    public sealed class ChannelInfoView : ContentControl
    {
        /// <summary>
        /// The model is stored as the DataContext; any other DataContext reads back as null.
        /// </summary>
        public ChannelInfoModel ChannelInfo
        {
            get => DataContext as ChannelInfoModel;
            set => DataContext = value;
        }

        /// <summary>
        /// This toggles: each call flips between visible and collapsed, so a second call hides the
        /// view again.
        /// </summary>
        public void Show()
        {
            Visibility = Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
