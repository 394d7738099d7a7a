using Authenticate.Enums;
using Authenticate.Helpers;
using Authenticate.Models;

namespace Authenticate.Services {
    public partial class TokenService {
        // The sign-in client of each domain, which refreshes and revokes its tokens.
        internal SignInService TwitchAuth => new SignInService(this);
        internal SignInService GoogleAuth => new SignInService(this);
        internal SignInService FacebookAuth => new SignInService(this);
        internal SignInService YoutubeService => new SignInService(this);
        internal SignInService DailymotionService => new SignInService(this);

        /// <summary>
        /// Signs the user in to the domain once the authenticate dialog is completed, and keeps the token
        /// </summary>
        public async Task SignInAsync(DomainType domainType) {
            TokenModel token = await new SignInService(this).SignInAsync(domainType);
            ChannelToken[domainType] = await SaveToken(token);
        }

        /// <summary>
        /// Keeps the token of its domain in the saved tokens, replacing the older one, and rewrites the file
        /// </summary>
        internal async Task<TokenModel> SaveToken(TokenModel token) {
            TokenResource ??= new List<TokenModel>();
            int index = TokenResource.FindIndex(t => t.DomainType == token.DomainType);
            if (index < 0) {
                TokenResource.Add(token);
            } else {
                TokenResource[index] = token;
            }

            await JsonFileHelper.Instance.WriteDataToJsonAsync<List<TokenModel>>(tokenUriPath, TokenResource);
            return token;
        }
    }
}
