using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace rallaLio.Utils
{
    public static class VisualTreeUtil
    {
        /// <summary>
        /// The first element of the type and name below the given one, in the visual tree
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T element && element.Name == name)
                    return element;

                T found = FindChild<T>(child, name);
                if (found != null)
                    return found;
            }

            return null;
        }
    }
}
