/*
 * Formats a duration as hh:mm:ss from one hour up, otherwise mm:ss; whole days are dropped.
 */
using System;

namespace rallaLio.Utils;

public class TimeSpanFormatter
{
    public static string FormatTimeSpan(TimeSpan timeSpan)
    {
        string value = ((timeSpan.Hours >= 1) ? timeSpan.ToString("hh\\:mm\\:ss") : timeSpan.ToString("mm\\:ss"));
        return value;
    }
}
