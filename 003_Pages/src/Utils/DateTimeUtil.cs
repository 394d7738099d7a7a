/*
 * Formats a date as two-digit day, two-digit month and four-digit year joined by dashes; if
 * formatting throws, the exception goes to debug output and a fixed Spanish message is returned.
 */
using System;
using System.Diagnostics;

namespace rallaLio.Utils
{
    public class DateTimeUtil
    {
        public static string DateConvertDateTime (DateTime Date)
        {
            try
            {
                string dateTime = Date.ToString("dd-MM-yyyy");
                return dateTime;
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[DebugOut] DateConvertDateTime: {ex}");
                return "No se ha podido convertir la fecha";
            }
        }
    }
}
