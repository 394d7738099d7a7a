using Authenticate.Collections;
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
            DomainType.YOUTUBE => new YouTubeController(service),
            DomainType.DAILYMOTION => new DailymotionController(service),
            DomainType.VIMEO => new VimeoChannelController(service),
            _ => null,
        };

        if (_controller is not null)
            _controller.Initialize();
    }

    public async Task<IEnumerable<SubscribeDatumModel>> GetPagedItemsAsync(int pageIndex, int pageSize, DomainType domainType,
        CancellationToken cancellationToken = default) => _controller is null ? null : await _controller.GetSubscribeAsync(pageIndex, pageSize);
}
