using Authenticate.Enums;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Authenticate.Collections
{
    /// <summary>
    /// A source that hands out its items page by page, for the app's incremental lists
    /// </summary>
    public interface IIncrementalSource<T>
    {
        Task<IEnumerable<T>> GetPagedItemsAsync(int pageIndex, int pageSize, DomainType domainType, CancellationToken cancellationToken = default);
    }
}
