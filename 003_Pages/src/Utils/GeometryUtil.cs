/*
 * Parses path markup such as "M0,0 L10,10" into a Geometry through XAML value conversion, giving
 * null if the result isn't a Geometry.
 */
using Microsoft.UI.Xaml.Media;

namespace rallaLio.Utils;

// https://stackoverflow.com/questions/46354648/how-do-you-use-uwp-geometry-mini-language-in-xaml/61313129#61313129
public class GeometryUtil
{
    public static Geometry PathMarkupToGeometry(string pathMarkup)
    {
        return Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Geometry), pathMarkup) as Geometry;
    }
}
