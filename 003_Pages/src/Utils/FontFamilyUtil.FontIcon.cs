/*
 * Builds a 24-point FontIcon in the SegoeFluentIcon font family that shows a given glyph string.
 */
using Microsoft.UI.Xaml.Controls;
using System;

namespace rallaLio.Utils
{
    sealed partial class FontFamilyUtil
    {
        private const string NullIcon = "";

        public static FontIcon GetFontIcon(string glyph)
        {
            FontIcon fontIcon = null;

            // Both branches set identical properties, so the result is the same whether or not
            // glyph equals NullIcon; a null glyph throws on this call.
            if (glyph.Equals(NullIcon))
            {
                fontIcon = new FontIcon()
                {
                    FontSize = 24,
                    FontFamily = SegoeFluentIcon,
                    Glyph = glyph
                };
            }
            else
            {
                fontIcon = new FontIcon()
                {
                    FontSize = 24,
                    FontFamily = SegoeFluentIcon,
                    Glyph = glyph
                };
            }

            return fontIcon;
        }
    }
}
