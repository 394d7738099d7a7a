namespace Authenticate.Services
{
    /// <summary>
    /// Twitch service calls
    /// </summary>
    public class TwitchService : RequestHandlers.ServiceBase
    {
        /// <summary>
        /// URL used to receive channels followed
        /// </summary>
        private readonly string UrlGetChannelsFollowedId = Start.StringTable.Get(16871);

        /// <summary>
        /// URL used to receive channel information
        /// </summary>
        private readonly string UrlGetChannelInfo = Start.StringTable.Get(16809);

        /// <summary>
        /// URL used to receive user information for a login
        /// </summary>
        private readonly string UrlGetUserInfo = Start.StringTable.Get(16806);

        /// <summary>
        /// URL used to receive information for channels supplied in list
        /// </summary>
        private readonly string UrlGetStreamersInfo = Start.StringTable.Get(16982);

        /// <summary>
        /// URL used to receive the authenticated user information
        /// </summary>
        private readonly string UrlGetAuthenticatedUserInfo = Start.StringTable.Get(16962);

        /// <summary>
        /// URL used to receive the stream of a channel
        /// </summary>
        private readonly string UrlGetChannelStream = Start.StringTable.Get(17016);

        /// <summary>
        /// URL used to receive the follow count for a channel
        /// </summary>
        private readonly string UrlGetFollowerCount = Start.StringTable.Get(17007);

        /// <summary>
        /// URL of a channel, formatted with its login
        /// </summary>
        private readonly string UrlChannel = Start.StringTable.Get(16901);

        /// <summary>
        /// Token service for fetching access tokens
        /// </summary>
        private readonly TokenService TokenService;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="tokenService">Injected token service</param>
        public TwitchService(TokenService tokenService)
        {
            TokenService = tokenService;
        }

        /// <summary>
        /// Determines if the user is authenticated
        /// </summary>
        /// <returns>Is user authenticated</returns>
        public bool UserAuthenticated()
        {
            // Each check guards the next, so no lookup runs on a missing key or a null token.
            return TokenService.ChannelToken is not null &&
                TokenService.ChannelToken.ContainsKey(Enums.DomainType.Twitch) &&
                TokenService.ChannelToken[Enums.DomainType.Twitch] is not null &&
                TokenService.ChannelToken[Enums.DomainType.Twitch].UserID is not null;
        }

        /// <summary>
        /// Returns the current user information
        /// </summary>
        /// <returns>Twitch user information</returns>
        public async Task<Models.TwitchHelixUserModel> UserInfoApp()
        {
            try
            {
                // Before Twitch sign-in the indexer throws KeyNotFoundException, and the catch
                // turns it into null. The same holds for the request methods below.
                return await GetAsync<Models.TwitchHelixUserModel>(UrlGetAuthenticatedUserInfo, Enums.DomainType.Twitch, TokenService.ChannelToken[Enums.DomainType.Twitch]);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the list of channels followed by the current user using Helix  
        /// </summary>
        /// <param name="userID">User ID of who is following others</param> 
        /// <param name="pageSize">Paging size</param>
        /// <param name="cursor">Paging cursor position</param>
        /// <returns>List of Twitch channels user is following</returns>
        public async Task<Models.TwitchHelixFollowsModel> ChannelsFollowed(string userID, int pageSize, string cursor)
        {
            try
            {
                // The URL template's placeholders take userID, pageSize and cursor in that order.
                return await GetAsync<Models.TwitchHelixFollowsModel>(string.Format(UrlGetChannelsFollowedId, userID, pageSize, cursor), Enums.DomainType.Twitch, TokenService.ChannelToken[Enums.DomainType.Twitch]);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns channel information for a given user login
        /// </summary>
        /// <param name="channelsFollowed">User login ID</param>
        /// <returns>Twitch channel information</returns>
        public async Task<Models.TwitchHelixUserModel> ChannelInfo(string channelsFollowed)
        {
            try
            {
                // An empty login returns null without sending a request.
                if (string.IsNullOrEmpty(channelsFollowed))
                {
                    return null;
                }

                return await GetAsync<Models.TwitchHelixUserModel>(string.Format(UrlGetChannelInfo, channelsFollowed), Enums.DomainType.Twitch, TokenService.ChannelToken[Enums.DomainType.Twitch]);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the status of a stream 
        /// </summary>
        /// <param name="channelsFollowed">List of users followed</param>
        /// <returns>List of online/live/offline streams</returns>
        public async Task<Models.TwitchHelixStreamsModel> StreamInfo(string channelsFollowed)
        {
            try
            {
                // channelsFollowed goes into the URL template unchanged.
                return await GetAsync<Models.TwitchHelixStreamsModel>(string.Format(UrlGetStreamersInfo, channelsFollowed), Enums.DomainType.Twitch, TokenService.ChannelToken[Enums.DomainType.Twitch]);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns a list of user information 
        /// </summary>
        /// <param name="loginId">User ID</param>
        /// <returns>Channel information supplied as a signle model</returns>
        public async Task<Models.ChannelInfoModel> ChannelInfoResponse(string loginId)
        {
            // Returns null only when there is no Twitch token. Otherwise it returns this model,
            // filled as far as the requests got. Until the user lookup succeeds, Name stays the
            // login and the URL is built from the login.
            var response = new Models.ChannelInfoModel
            {
                UserLogin = loginId,
                Name = loginId,
                IsYouTube = false,
                IsLive = false,
                HasSubscribed = false,
                ChannelUrl = string.Format(UrlChannel, loginId)
            };

            try
            {
                if (TokenService.ChannelToken?.ContainsKey(Enums.DomainType.Twitch) != true)
                {
                    return null;
                }

                // Set before the first request, so a partly filled response still reports that a
                // token exists.
                response.TokenAvailable = true;

                var respChannelInfo = await GetAsync<Models.TwitchHelixUserModel>(string.Format(UrlGetUserInfo, loginId), Enums.DomainType.Twitch, TokenService.ChannelToken[Enums.DomainType.Twitch]);

                if (respChannelInfo is null)
                {
                    return response;
                }

                // An empty Data list means no such user, and the defaults set above are returned.
                var objChanInfo = respChannelInfo.Data.FirstOrDefault();

                if (objChanInfo is null)
                {
                    return response;
                }

                response.ChannelId = objChanInfo.Id;
                response.Name = objChanInfo.DisplayName;
                response.Thumbnail = objChanInfo.ProfileImageUrl;

                var urlGetLiveStream = string.Format(UrlGetChannelStream, loginId);
                var respGetLiveStream = await GetAsync<Models.TwitchHelixStreamsModel>(urlGetLiveStream, Enums.DomainType.Twitch, TokenService.ChannelToken[Enums.DomainType.Twitch]);

                if (respGetLiveStream is null)
                {
                    return response;
                }

                // No stream entry means the channel is offline: title, game and live flags keep
                // their defaults.
                var objFirstLiveStream = respGetLiveStream.Data.FirstOrDefault();

                if (objFirstLiveStream is null)
                {
                    return response;
                }

                response.Title = objFirstLiveStream.Title;
                // A failing conversion here lands in the catch, which returns what has been filled
                // so far.
                response.GameId = (ulong)objFirstLiveStream.GameId;

                // Only a stream of type "live" with a start time counts as live. HasSubscribed is
                // set together with IsLive here.
                if (objFirstLiveStream is not null &&
                    objFirstLiveStream.StartedAt is not null &&
                    objFirstLiveStream.Type is not null &&
                    objFirstLiveStream.Type == "live")
                {
                    response.IsLive = true;
                    response.HasSubscribed = true;
                }

                // The follower request uses the channel id from the user lookup, not the login.
                var userFollowedChannel = string.Format(UrlGetFollowerCount, response.ChannelId);
                var respGetFollowing = await GetAsync<Models.TwitchHelixFollowsModel>(userFollowedChannel, Enums.DomainType.Twitch, TokenService.ChannelToken[Enums.DomainType.Twitch]);

                // A null response leaves FollowsCount at its default.
                if (respGetFollowing is not null)
                {
                    response.FollowsCount = (ulong)respGetFollowing.Total;
                }
            }
            catch (Exception)
            {
            }

            return response;
        }
    }
}
