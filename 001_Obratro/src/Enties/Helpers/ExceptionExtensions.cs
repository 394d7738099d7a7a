namespace Enties.Helpers
{
    internal static class ExceptionExtensions
    {
        /// <summary>
        /// The exception in one line: its type and message, and those of its inner exceptions
        /// </summary>
        public static string Reduce(this Exception exception)
        {
            string text = $"{exception.GetType().Name}: {exception.Message}";
            // Follows the inner-exception chain recursively, giving for example "IOException: a <-
            // UnauthorizedAccessException: b".
            return exception.InnerException is null ? text : text + " <- " + exception.InnerException.Reduce();
        }
    }
}
