using System.Diagnostics;

namespace Enties.Services
{
    /// <summary>
    /// Writes the program's messages to the debug output
    /// </summary>
    internal static class LogService
    {
        public static void Write(string message)
        {
            // The "O" format gives local time with its UTC offset, so lines stay ordered across
            // time-zone changes.
            Debug.WriteLine($"{DateTime.Now:O} {message}");
        }
    }
}
