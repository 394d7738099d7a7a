/*
 * Supplies radio stations page by page for incremental loading. Each call reads the search's
 * keyword and its country and genre filters, then asks a private RadioPageViewModel for the
 * stations. With no keyword and no filters, it serves the unfiltered station list as one page
 * only. Otherwise it passes an offset and a limit built from the page index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Authenticate.Collections;
using Authenticate.Enums;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.ViewModels;

namespace rallaLio.Providers
{
    /// <summary>
    /// The stations of a search, page by page; a search without words or filters gives the top stations, in one page
    /// </summary>
    public class RadioSource : IIncrementalSource<RadioModel>
    {
        private readonly RadioSearch _search;
        private readonly RadioPageViewModel _viewModel = new RadioPageViewModel();

        public RadioSource(RadioSearch search)
        {
            _search = search;
        }

        public async Task<IEnumerable<RadioModel>> GetPagedItemsAsync(int pageIndex, int pageSize, DomainType domainType, CancellationToken cancellationToken = default)
        {
            string[] countries = _search.Filters.Where(filter => filter.FilterType == FilterType.Country).Select(filter => filter.Name).ToArray();
            string[] genres = _search.Filters.Where(filter => filter.FilterType == FilterType.Genre).Select(filter => filter.Name).ToArray();

            // Pages count from 1 here: page 1 returns the list, and any later page returns null,
            // which ends the unfiltered list.
            if (string.IsNullOrEmpty(_search.KeyWord) && countries.Length == 0 && genres.Length == 0)
                return pageIndex == 1 ? await _viewModel.GetStation() : null;

            // Example: pageIndex 3 and pageSize 20 give "&offset=40&limit=20".
            return await _viewModel.GetStation(_search.KeyWord, countries, genres, $"&offset={(pageIndex - 1) * pageSize}&limit={pageSize}");
        }
    }
}
