using System.Net.Http;
using System.Net.Sockets;
using System.Diagnostics.Contracts;

namespace Enties.Helpers
{
    /// <summary>
    /// Description: A simple HTTP Client using TCP Network class with secure socket
    /// and header parsing. 
    /// </summary>
    internal class HTTP_Client
    {
        #region private
        private readonly string _id;
        private readonly string _secret;

        private readonly HttpClient _client;
        #endregion

        /// <summary>
        /// Stores the id and secret exactly as given, with no null or empty check, and opens one
        /// HttpClient per instance.
        /// </summary>
        public HTTP_Client(string id, string secret)
        {
            _id = id; 
            _secret = secret;

            _client = new HttpClient();
        }

        public void SetEndPoint(string url)
        {

        }

    }
}
