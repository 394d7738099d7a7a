/*
 * Holds two service names as string constants for shared use.
 */
namespace Authenticate.Helpers
{
    public static class Strings
    {
        public const string Youtube = "Youtube";
        public const string Dailymotion = "Dailymotion";
    }
}
