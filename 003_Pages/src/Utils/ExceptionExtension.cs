using System;
using rallaLio.Services;

namespace rallaLio.Utils
{
    public static class ExceptionExtension
    {
        /// <summary>
        /// Reports the exception to the analytics session
        /// </summary>
        public static void TrackException(this Exception exception)
        {
            _ = ApplicationService.GoogleAnalitycs4?.EventController?.OnCustomEvent("exception", exception.GetType().Name + ": " + exception.Message);
        }
    }
}
