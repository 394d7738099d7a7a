using Microsoft.UI.Xaml.Controls;
using System;

namespace rallaLio.Utils
{
    internal sealed partial class FontFamilyUtil
    {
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
