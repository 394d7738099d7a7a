/*
 * Gives the XamlRoot of a page, or null when the page is null.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace DependencyUpdater;

public static class Page2XamlRootConv
{
    public static XamlRoot Page2XamlRoot(Page page) => page?.XamlRoot;
}
