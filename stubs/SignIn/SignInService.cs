// Stand-in for the sign-in services (the OAuth servers of Twitch, Google, Facebook, YouTube and Dailymotion),
// compiled into 001_Obratro: no sign-in server is reached. A completed authenticate dialog signs the user in
// with a token of this stand-in's own making; a refresh gives the saved token again, dated now; a revoke does nothing.
using Authenticate.Enums;
using Authenticate.Models;

namespace Authenticate.Services
{
    internal class SignInService
    {
        private readonly TokenService _tokenService;

        public SignInService(TokenService tokenService)
        {
            _tokenService = tokenService;
        }

        public Task<TokenModel> SignInAsync(DomainType domainType)
        {
            var token = new TokenModel(domainType, Guid.NewGuid().ToString("N"), "bearer", 60, Guid.NewGuid().ToString("N"), DateTime.Now);
            return Task.FromResult(token);
        }

        public Task<TokenModel> RefreshTokenAsync(int index)
        {
            TokenModel token = _tokenService.TokenResource[index];
            token.TokenDate = DateTime.Now;
            return Task.FromResult(token);
        }

        public void RevokeToken(string accessToken)
        {
        }
    }
}
