using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Pages;
using rallaLio.Services;

namespace dorvaTor.Extensions
{
    public static class PageExtension
    {
        /// <summary>
        /// Takes a page off the main page's service panel: it stops what it plays and leaves the cache
        /// </summary>
        public static Task Unpin(this Page page, MainPage mainPage)
        {
            (page as IDisposable)?.Dispose();
            ApplicationService.PageCache.Remove(page.GetType());
            return Task.CompletedTask;
        }
    }
}
