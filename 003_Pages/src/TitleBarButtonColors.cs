using Windows.UI;

namespace dorvaTor
{
    /// <summary>
    /// The colours of the main window's caption buttons
    /// </summary>
    internal static class TitleBarButtonColors
    {
        /// <summary>
        /// Opaque (alpha 255), then red, green and blue, each from 0 to 255.
        /// </summary>
        public static readonly Color ExtraExtraLightGray = Color.FromArgb(255, 243, 243, 243);
        public static readonly Color ExtraDarkGray = Color.FromArgb(255, 32, 32, 32);
        public static readonly Color LightBlue = Color.FromArgb(255, 204, 228, 247);
    }
}
