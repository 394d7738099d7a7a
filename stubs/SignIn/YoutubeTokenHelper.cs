// Stand-in for YouTube's sign-in (Google OAuth), compiled into 001_Obratro: no sign-in server is reached.
// It shows the authenticate dialog unless a YouTube token is saved, and signs the user in once it is completed.
using Authenticate.Dialogs;
using Authenticate.Enums;
using Authenticate.Services;

namespace Authenticate.Helpers
{
    public class YoutubeTokenHelper
    {
        private readonly TokenService _tokenService;

        public YoutubeTokenHelper(TokenService tokenService)
        {
            _tokenService = tokenService;
        }

        public async Task<bool> AuthorizeAsync()
        {
            if (!_tokenService.IsTokenChannelAvaiable(DomainType.YouTube))
            {
                _tokenService.AuthenticateDialog ??= new AuthenticateDialog(_tokenService.TargetPage, _tokenService.Theme);
                await _tokenService.AuthenticateDialog.AuthenticateAsync(Strings.Youtube);
                await _tokenService.SignInAsync(DomainType.YouTube);
            }

            return _tokenService.IsTokenChannelAvaiable(DomainType.YouTube);
        }
    }
}
