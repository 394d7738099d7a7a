/*
 * Ignores the bound value and returns a fixed descending-order label chosen by the current UI
 * culture; converting back throws.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace rallaLio.Converters;

public class LocalizeStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Only an exact "ru-RU" match gets Russian text; other cultures, even "ru", fall back to
        // English.
        return System.Globalization.CultureInfo.CurrentUICulture.Name switch
        {
            "ru-RU" => "По убыванию",
            "en-US" => "Descending",
            _ => "Descending",
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotSupportedException();
    }
}
