/*
 * Supplies pages of subscriptions to an incremental-loading source through a per-platform
 * controller chosen by domain type. The constructor picks the controller and builds its
 * subscription list once, and each page request then passes the page index and size to
 * UserSubscribe.
 */
using Authenticate.Collections;
using Authenticate.Controllers;
using Authenticate.Enums;
using Authenticate.Interfaces;
using Authenticate.Models;
using Authenticate.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Authenticate.Helpers;

public class SubscribeSourceHelper : IIncrementalSource<SubscribeDatumModel>
{
    private readonly IController _controller;

    public SubscribeSourceHelper(DomainType domainType, TokenService service)
    {
        _controller = domainType switch
        {
            DomainType.YouTube => new YoutubeController(service),
            DomainType.Dailymotion => new DailymotionController(service),
            DomainType.Twitch => new TwitchController(service),
            _ => null,
        };

        // Domain types other than YouTube, Dailymotion and Twitch leave the controller null, so no
        // list is built.
        if (_controller is not null)
            _controller.CreateSubscriptionList();
    }

    /// <summary>
    /// Returns null, not an empty list, when there is no controller; the domainType argument is not
    /// read here.
    /// </summary>
    public async Task<IEnumerable<SubscribeDatumModel>> GetPagedItemsAsync(int pageIndex, int pageSize, DomainType domainType,
        CancellationToken cancellationToken = default) => _controller is null ? null : await _controller.UserSubscribe(pageIndex, pageSize);
}
