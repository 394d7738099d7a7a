using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;

namespace rallaLio.Pages
{
    /// <summary>
    /// The web page a browser tab shows
    /// </summary>
    public class NuitkaAudioPlayerPageView : WebView2
    {
        /// <summary>
        /// Completes once the address is set, not when the page has loaded; new Uri throws on a
        /// relative or malformed address.
        /// </summary>
        public Task NavigateAsync(String url)
        {
            Source = new Uri(url);

            return Task.CompletedTask;
        }
    }
}
