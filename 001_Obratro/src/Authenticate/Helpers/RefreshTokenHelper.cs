/*
 * Keeps stored channel tokens fresh by starting a DispatcherTimer for one platform, chosen by
 * name, that on each tick checks the token's age and refreshes it once it is past its lifetime.
 * Register handles only the YouTube and Dailymotion names, and any other name starts nothing. Each
 * tick reads and writes the TokenService's ChannelToken dictionary and TokenResource list, so the
 * service holds all the state. A refreshed token is saved and put back into ChannelToken, and the
 * next tick takes its interval from that new entry.
 */
using Authenticate.Enums;
using Authenticate.Models;
using Authenticate.Services;
using Microsoft.UI.Xaml;
using System;

namespace Authenticate.Helpers;

public class RefreshTokenHelper
{
    private readonly TokenService _tokenService;

    public DispatcherTimer RefreshYoutube { get; set; }
    public DispatcherTimer RefreshDailymotion { get; set; }
    public DispatcherTimer TwitchRefreshTimer { get; set; }
    public DispatcherTimer FacebookRefreshTimer { get; set; }

    public RefreshTokenHelper(TokenService tokenService)
    {
        _tokenService = tokenService;
    }

    /// <summary>
    /// IntervalTime is in minutes and sets only the delay before the first tick; each tick then
    /// resets the interval from the token's ExpiresIn.
    /// </summary>
    public void Register(string domainName, int IntervalTime)
    {
        switch (domainName)
        {
            case Strings.Youtube:
                RefreshYoutube = new DispatcherTimer { Interval = TimeSpan.FromMinutes(IntervalTime) };
                RefreshYoutube.Tick += async (s, e) =>
                {
                    var timer = s as DispatcherTimer;
                    if (timer is null)
                        return;

                    // Resetting here means that after the first tick, checks follow the token's
                    // lifetime: registering with 5 while ExpiresIn is 60 gives a first check at 5
                    // minutes and then one every 60 minutes.
                    timer.Interval = TimeSpan.FromMinutes(_tokenService.ChannelToken[Enums.DomainType.YouTube].ExpiresIn);

                    // The same index picks the entry whose age is checked and is passed to
                    // RefreshTokenAsync.
                    var index = _tokenService.TokenResource.FindIndex(m => m.DomainType == Enums.DomainType.YouTube);
                    var expireTime = DateTime.Now - _tokenService.TokenResource[index].TokenDate;

                    // With TokenDate at 10:00, now 11:05 and ExpiresIn 60, the age is 65 minutes,
                    // which is over 60, so a refresh runs; at 10:59 nothing happens.
                    if (expireTime.TotalMinutes > _tokenService.TokenResource[index].ExpiresIn)
                    {
                        var token = await _tokenService.YoutubeService.RefreshTokenAsync(index);
                        _tokenService.ChannelToken[DomainType.YouTube] = await _tokenService.SaveToken(token);
                    }
                };
                RefreshYoutube.Start();
                break;
            // Mirrors the YouTube branch, using the Dailymotion entries and DailymotionService.
            case Strings.Dailymotion:
                RefreshDailymotion = new DispatcherTimer { Interval = TimeSpan.FromMinutes(IntervalTime) };
                RefreshDailymotion.Tick += async (s, e) =>
                {
                    var timer = s as DispatcherTimer;
                    if (timer is null)
                        return;

                    timer.Interval = TimeSpan.FromMinutes(_tokenService.ChannelToken[Enums.DomainType.Dailymotion].ExpiresIn);

                    var index = _tokenService.TokenResource.FindIndex(m => m.DomainType == DomainType.Dailymotion);
                    var expireTime = DateTime.Now - _tokenService.TokenResource[index].TokenDate;

                    if (expireTime.TotalMinutes > _tokenService.TokenResource[index].ExpiresIn)
                    {
                        var token = await _tokenService.DailymotionService.RefreshTokenAsync(index);
                        _tokenService.ChannelToken[Enums.DomainType.Dailymotion] = await _tokenService.SaveToken(token);
                    }
                };
                RefreshDailymotion.Start();
                break;
        }
    }
}
