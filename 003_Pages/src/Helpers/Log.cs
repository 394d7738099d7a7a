using System.Diagnostics;

namespace rallaLio.Helpers
{
    /// <summary>
    /// The program's logger: writes the formatted message to the debug output
    /// </summary>
    internal static class Log
    {
        public static void Write(string message, params object[] args)
        {
            // message is a format string, so literal braces must be doubled or string.Format
            // throws FormatException.
            Debug.WriteLine(string.Format(message, args));
        }
    }
}
