using rallaLio.RequestHandlers;

namespace rallaLio.Utils.RequestHandlers
{
    internal partial class HttpClientProxy
    {
        /// <summary>
        /// Each request gets a new wrapper, and every caller shown disposes it when the call ends.
        /// </summary>
        private static HttpClientWrapper CreateHttp(string endpointUrl) => new HttpClientWrapper(endpointUrl);
    }
}
