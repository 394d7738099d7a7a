using Authenticate.Enums;
using Authenticate.Helpers;
using Authenticate.Services;
using Microsoft.UI.Xaml;
using Newtonsoft.Json.Linq;
using Program.Tests.Support;
using Xunit;

namespace Program.Tests.Obratro;

public class TokenServiceTests
{
    [Fact]
    public async Task SavedTokensLoadFreshAndLogoutRewritesTheFile()
    {
        string folder = Accounts.UseFreshDataFolder();
        Directory.CreateDirectory(folder);
        // With ExpiresIn 60, a token ten minutes old counts as fresh and one three hours old as
        // stale.
        DateTime fresh = DateTime.UtcNow.AddMinutes(-10), stale = DateTime.UtcNow.AddHours(-3);
        // DomainType is written as its number, and dates in round-trip "O" form.
        File.WriteAllText(Path.Combine(folder, "tokens.json"), $$"""
            [
              { "DomainType": {{(int)DomainType.YouTube}}, "TokenType": "bearer", "ExpiresIn": 60, "TokenDate": "{{fresh:O}}", "UserID": "y" },
              { "DomainType": {{(int)DomainType.Google}}, "TokenType": "bearer", "ExpiresIn": 60, "TokenDate": "{{stale:O}}", "UserID": "g" },
              { "DomainType": {{(int)DomainType.Twitch}}, "TokenType": "bearer", "ExpiresIn": 60, "TokenDate": "{{stale:O}}", "UserID": "t" },
              { "DomainType": {{(int)DomainType.Facebook}}, "TokenType": "bearer", "ExpiresIn": 60, "TokenDate": "{{fresh:O}}", "UserID": "f" }
            ]
            """);
        var tokenService = new TokenService(null, ElementTheme.Default);

        await tokenService.GetTokenAsync();

        // YouTube's refresh timer (a WinUI timer) cannot start off Windows: the tokens after it still load
        Assert.Equal(new[] { DomainType.YouTube, DomainType.Google, DomainType.Twitch, DomainType.Facebook }, tokenService.ChannelToken.Keys);
        Assert.Equal("t", tokenService.ChannelToken[DomainType.Twitch].UserID);
        // the stale Twitch token was refreshed, the fresh ones kept as they were; the stale Google one, which nothing refreshes, stays stale
        Assert.True(DateTime.UtcNow - tokenService.ChannelToken[DomainType.Twitch].TokenDate.ToUniversalTime() < TimeSpan.FromMinutes(1));
        Assert.Equal(fresh, tokenService.ChannelToken[DomainType.Facebook].TokenDate.ToUniversalTime());
        Assert.Equal(stale, tokenService.ChannelToken[DomainType.Google].TokenDate.ToUniversalTime());

        // Logout drops the Twitch token from memory and rewrites tokens.json without it. The other
        // tokens keep their order.
        await tokenService.Logout(DomainType.Twitch);

        Assert.False(tokenService.IsTokenChannelAvaiable(DomainType.Twitch));
        var saved = JArray.Parse(File.ReadAllText(Path.Combine(folder, "tokens.json")));
        Assert.Equal(new[] { "y", "g", "f" }, saved.Select(t => (string)t["UserID"]!));
    }

    [Fact]
    public async Task SignedInUserIsStillSignedInAfterARestart()
    {
        Accounts.UseFreshDataFolder();
        var tokenService = new TokenService(null, ElementTheme.Default);
        await tokenService.GetTokenAsync();
        // Signing in must reach disk, since the second TokenService below only reads the file.
        await tokenService.SignInAsync(DomainType.Twitch);
        // Helix answers the user lookup with "me" and gives an empty follow list to everything
        // else. Only the Authorization header is checked.
        using var helix = new LoopbackServer(r => (200, r.PathAndQuery == "/helix/users" ? """{ "data": [ { "id": "me" } ] }""" : """{ "total": 0, "data": [] }"""));
        Environment.SetEnvironmentVariable("TWITCH_API_URL", helix.BaseUrl + "/helix/");

        var restarted = new TokenService(null, ElementTheme.Default);
        await restarted.GetTokenAsync();
        await new SubscribeSourceHelper(DomainType.Twitch, restarted).GetPagedItemsAsync(1, 20, DomainType.Twitch);

        Assert.True(restarted.IsTokenChannelAvaiable(DomainType.Twitch));
        // After the restart, the same access token the first service got at sign-in is sent.
        Assert.Equal("Bearer " + tokenService.ChannelToken[DomainType.Twitch].AccessToken, helix.Requests.First().Headers["Authorization"]);
    }

    [Fact]
    public async Task NoSavedTokensMeansNoAccount()
    {
        Accounts.UseFreshDataFolder();
        var tokenService = new TokenService(null, ElementTheme.Default);

        await tokenService.GetTokenAsync();
        // Logging out of a domain that has no token does not throw, and both lists stay empty.
        await tokenService.Logout(DomainType.Twitch);

        Assert.Empty(tokenService.ChannelToken);
        Assert.Empty(tokenService.TokenResource);
    }
}
