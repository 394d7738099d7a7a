using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;

namespace rallaLio.Utils
{
    sealed partial class FontFamilyUtil
    {
        private const string NullIcon = "";

        public static FontFamily GoblinIcons => SegoeFluentIcon;

        public static FontIcon GetFontIcon(string glyph)
        {
            FontIcon fontIcon = null;

            if (glyph.Equals(NullIcon))
            {
                fontIcon = new FontIcon()
                {
                    FontSize = 24,
                    FontFamily = GoblinIcons,
                    Glyph = glyph
                };
            }
            else
            {
                fontIcon = new FontIcon()
                {
                    FontSize = 24,
                    FontFamily = GoblinIcons,
                    Glyph = glyph
                };
            }

            return fontIcon;
        }
    }
}
