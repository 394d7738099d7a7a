/*
 * Turns a bound channel into a Run whose text depends on the channel's follow status; converting
 * back throws.
 */
using System;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using rallaLio.Models.Abstract.YouTube;
using rallaLio.Models.YouTube;
using WinUI = Microsoft.UI.Xaml.Documents;

namespace rallaLio.Converters;

public class FollowStatusToContentConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Null or non-IChannel values give an empty Run; GettingFollowInfo shares the Following
        // label, and any other status gets the subscribe text.
        return value is not IChannel channel
            ? new Run()
            : channel.FollowStatus is YouTubeFollowStatus.Following or YouTubeFollowStatus.GettingFollowInfo
                ? new Run() { Text = "Следите за каналом" }
                : new Run { Text = "Подписаться" };
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotSupportedException();
    }
}
