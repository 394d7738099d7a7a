/*
 * Shortens a count to a compact label with a K+, M+ or B+ suffix.
 */
using System;

namespace rallaLio.Utils;

public class FormatNumberUtil
{
    public static string FormatNumber(ulong num)
    {
        if (num < 1000)
            return num.ToString();
        if (num < 1000000)
        {
            var dec = num / 1000f;
            // Shows one decimal only when the scaled value is fractional: 1500 becomes 1.5 and
            // "1.5K+", while 2000 becomes "2K+".
            return dec.ToString(dec % Math.Floor(dec) != 0 ? "F1" : "F0") + "K+";
        }

        if (num < 1000000000)
        {
            var dec = num / 1000000f;
            return dec.ToString(dec % Math.Floor(dec) != 0 ? "F1" : "F0") + "M+";
        }

        {
            var dec = num / 1000000000f;
            return dec.ToString(dec % Math.Floor(dec) != 0 ? "F1" : "F0") + "B+";
        }
    }
}
