// Test helper: a TokenService built as the app builds it, its tokens file in a fresh folder,
// and a user signed in to one domain with the given access token.
using Authenticate.Enums;
using Authenticate.Models;
using Authenticate.Services;
using Microsoft.UI.Xaml;

namespace Program.Tests.Obratro;

public static class Accounts
{
    public static string UseFreshDataFolder()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // On Linux, .NET takes the local data folder from XDG_DATA_HOME. The app's tokens live in
        // its Obratro folder.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        return Path.Combine(folder, "Obratro");
    }

    public static async Task<TokenService> SignedInAsync(params DomainType[] domains)
    {
        UseFreshDataFolder();
        // GetTokenAsync runs first, so the saved list (empty here) is loaded before tokens are
        // added.
        var tokenService = new TokenService(null, ElementTheme.Default);
        await tokenService.GetTokenAsync();
        foreach (var domain in domains)
        {
            var token = new TokenModel(domain, "token-" + domain, "bearer", 60, "refresh", DateTime.Now);
            tokenService.AddChannelToken(domain, await tokenService.SaveToken(token));
        }
        return tokenService;
    }
}
