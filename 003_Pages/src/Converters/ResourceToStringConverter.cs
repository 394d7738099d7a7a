/*
 * Uses the bound value as a key into a per-culture Hashtable stored in the project resources and
 * returns the matching entry as a string; converting back throws.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;
using System.Collections;

namespace rallaLio.Converters;

internal sealed class ResourceToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Cultures other than "ru-RU" read the "en-US" table, and a missing key or non-string
        // entry yields null.
        return (System.Globalization.CultureInfo.CurrentUICulture.Name switch
        {
            "ru-RU" => ((Hashtable)Properties.Resources.ResourceManager.GetObject("ru-RU")!)[value],
            "en-US" => ((Hashtable)Properties.Resources.ResourceManager.GetObject("en-US")!)[value],
            _ => ((Hashtable)Properties.Resources.ResourceManager.GetObject("en-US")!)[value],
        }) as string;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotSupportedException();
    }
}
