/*
 * Prefixes the bound value with the converter parameter and a space, so parameter "Views" and
 * value 12 give "Views 12"; null gives an empty string.
 */
using System;
using Microsoft.UI.Xaml.Data;

namespace rallaLio.Converters;

public class FormatNumberConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        return value is null ? "" : $"{parameter} {value}";
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotSupportedException();
    }
}
