using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Authenticate.Collections;
using Authenticate.Enums;
using Microsoft.UI.Xaml.Data;
using Windows.Foundation;

namespace rallaLio.Collections
{
    /// <summary>
    /// A list that asks its source for the next page when the view scrolls to its end; pages start at 1
    /// </summary>
    public class IncrementalLoadingCollection<TSource, IType> : ObservableCollection<IType>, ISupportIncrementalLoading
        where TSource : IIncrementalSource<IType>
    {
        private readonly TSource _source;
        private readonly int _itemsPerPage;
        private readonly DomainType _domainType;
        private int _currentPage;

        public IncrementalLoadingCollection()
        {
        }

        public IncrementalLoadingCollection(TSource source, int itemsPerPage = 20, DomainType domainType = default)
        {
            _source = source;
            _itemsPerPage = itemsPerPage;
            _domainType = domainType;
            HasMoreItems = source is not null;
        }

        public bool HasMoreItems { get; private set; }

        public IAsyncOperation<LoadMoreItemsResult> LoadMoreItemsAsync(uint count)
            => LoadNextPageAsync().AsAsyncOperation();

        /// <summary>
        /// Adds the next page of the source; a page shorter than a full one is the last
        /// </summary>
        public async Task<LoadMoreItemsResult> LoadNextPageAsync(CancellationToken cancellationToken = default)
        {
            if (!HasMoreItems)
                return new LoadMoreItemsResult { Count = 0 };

            IEnumerable<IType> page = await _source.GetPagedItemsAsync(++_currentPage, _itemsPerPage, _domainType, cancellationToken);
            uint added = 0;
            foreach (IType item in page ?? Array.Empty<IType>())
            {
                Add(item);
                added++;
            }

            HasMoreItems = added >= _itemsPerPage;
            return new LoadMoreItemsResult { Count = added };
        }
    }
}
