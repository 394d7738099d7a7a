using Microsoft.UI.Xaml.Controls;
using System;

namespace rallaLio.Models
{
    public static class UrlUtilModel
    {
        /// <summary>
        /// The icon of a tab: a page gets the globe
        /// </summary>
        public static IconSource GetIconSource(String url)
        {
            return new SymbolIconSource { Symbol = Symbol.World };
        }
    }
}
