namespace rallaLio.Pages
{
    using System.Threading.Tasks;
    using rallaLio.Utils;
    using uPlayer.Subs;

    /// <summary>
    /// What the settings page's links and menu do
    /// </summary>
    internal static class Functions
    {
        /// <summary>
        /// Both launchers hand the string unchanged to the same helper.
        /// </summary>
        public static Task<bool> LaunchBrowser(string url) => LauncherHelper.OpenUrlAsync(url);

        public static Task<bool> LaunchUri(string uri) => LauncherHelper.OpenUrlAsync(uri);

        /// <summary>
        /// Whether the app runs from its MSIX package
        /// </summary>
        public static bool IsMSIXPackage()
        {
            // Package.Current throws InvalidOperationException when the process has no package
            // identity; this method turns that into false.
            try
            {
                return Windows.ApplicationModel.Package.Current != null;
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
        }

        public static async Task CheckForUpdates() => await DialogUtil.FirstInitiate_Dialog();

        /// <summary>
        /// Offers the Pro add-on in the Store
        /// </summary>
        public static async Task ShowPurchaseCode() => await new Dev().BuyStoreProduct(ContainerSettings.Instance.Pro);
    }
}
