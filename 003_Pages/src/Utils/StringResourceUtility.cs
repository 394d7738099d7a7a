/*
 * Looks up a localized string by resource name, creating a new ResourceLoader on every call.
 */
using Microsoft.Windows.ApplicationModel.Resources;
using System.Text;

namespace rallaLio.Utils
{
    public static class StringResourceUtility
    {
        public static string GetString(string resourceName)
        {
            ResourceLoader loader = new ResourceLoader();
            return loader.GetString(resourceName);
        }
    }
}
