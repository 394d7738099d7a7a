using Microsoft.UI.Xaml.Controls;

namespace rallaLio.Extensions
{
    public static class Stickerunit
    {
        /// <summary>
        /// Sets the tab's icon. tab must not be null.
        /// </summary>
        public static void SetIconSource(TabViewItem tab, IconSource iconSource)
        {
            tab.IconSource = iconSource;
        }
    }
}
