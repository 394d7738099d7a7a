using Microsoft.UI.Xaml;

namespace rallaLio.Models
{
    /// <summary>
    /// The user's settings of the app, kept between runs
    /// </summary>
    public partial class AppSettingModel
    {
        public ElementTheme Theme { get; set; } = ElementTheme.Default;

        /// <summary>4K, WQHD, FHD, HD or Smartfon</summary>
        public string Resolution { get; set; }
    }
}
