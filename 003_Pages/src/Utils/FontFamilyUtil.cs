/*
 * Creates the icon FontFamily from a font file packaged with the app on first read and hands back
 * the same instance afterward.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Media;
using rallaLio.Utils;

namespace rallaLio.Utils
{
    public partial class FontFamilyUtil
    {
        private const string _SegoeFluentIcon = nameof(SegoeFluentIcon);

        private static FontFamily _segoeFluentIcon;

        public static FontFamily SegoeFluentIcon
        {
            get
            {
                InitializeFontFamilies();

                return _segoeFluentIcon;
            }
        }

        private static void InitializeFontFamilies()
        {
            if (_segoeFluentIcon != null)
                return;

            // The text after # names the font family inside the .ttf file.
            _segoeFluentIcon = new FontFamily("ms-appx:///Assets/Fonts/SegoeFluentIcon.ttf#Segoe Fluent Icon");
        }
    }
}
