using System.Net.Http;
using System.Text.Json;
using System.Web;
using static Google.Apis.YouTube.v3.CommentsResource;

namespace Enties.Services
{
    /// <summary>
    /// This class is a service for automating the Youtube HTTP Api. I decided not to use the 
    /// Youtube HTTP Client Library for C# due to persistent errors. I am aware there are issues 
    /// included but, hopefully, they will not conflict with much of this application. Bard AI was 
    /// used to help with much of this code.
    /// </summary>
    public class YoutubeService
    {
        #region private
        /// <summary>
        /// Static, so every YoutubeService instance shares this one HttpClient instead of creating
        /// its own.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();
        /// <summary>
        /// Readonly, so the key can only be set at declaration or in a constructor.
        /// </summary>
        private readonly string _apiKey;
        #endregion



    }
}
