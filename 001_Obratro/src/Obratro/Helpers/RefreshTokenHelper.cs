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

    public RefreshTokenHelper(TokenService tokenService)
    {
        _tokenService = tokenService;
    }

    public void Register(string domainName, int IntervalTime)
    {
        switch (domainName)
        {
            case Strings.Youtube:
                RefreshYoutube.Tick += async (s, e) =>
                {
                    var timer = s as DispatcherTimer;
                    if (timer is null)
                        return;

                    timer.Interval = TimeSpan.FromMinutes(_tokenService.DomainTokens[Enums.DomainType.YOUTUBE].ExpiredIn);

                    var index = _tokenService.Tokens.FindIndex(m => m.Domain == (int)Enums.DomainType.YOUTUBE);
                    var expireTime = DateTime.Now - _tokenService.Tokens[index].CreatedDate;

                    if (expireTime.TotalMinutes > _tokenService.Tokens[index].ExpiredIn)
                    {
                        var token = await _tokenService.YoutubeService.RefreshTokenAsync(index);
                        _tokenService.DomainTokens[DomainType.YOUTUBE] = _tokenService.SaveToken(token);
                    }
                };
                break;
            case Strings.Dailymotion:
                RefreshDailymotion.Tick += async (s, e) =>
                {
                    var timer = s as DispatcherTimer;
                    if (timer is null)
                        return;

                    timer.Interval = TimeSpan.FromMinutes(_tokenService.DomainTokens[Enums.DomainType.DAILYMOTION].ExpiredIn);

                    var index = _tokenService.Tokens.FindIndex(m => m.Domain == (int)DomainType.DAILYMOTION);
                    var expireTime = DateTime.Now - _tokenService.Tokens[index].CreatedDate;

                    if (expireTime.TotalMinutes > _tokenService.Tokens[index].ExpiredIn)
                    {
                        var token = await _tokenService.DailymotionService.RefreshTokenAsync(index);
                        _tokenService.DomainTokens[Enums.DomainType.DAILYMOTION] = _tokenService.SaveToken(token);
                    }
                };
                break;
        }
    }
}
