/*
 * Defines two depot control contracts: one toggles folders and saves or cancels a favorite, the
 * other searches a service asynchronously.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Models;

namespace rallaLio.Interfaces.Controls
{
    public interface uDepotControl
    {
        void HandleShowFolders(bool bShow);
        void OnSave(FavoriteModel favorite);
        void OnCancel();
    }

    public interface uDepotControl<T>
    {
        /// <summary>
        /// The query is untyped, and results come back a page at a time, sized by limit.
        /// </summary>
        Task<IEnumerable<T>> getSearchServiceResults(
            object query,
            int page,
            int limit,
            ServicesEnum service,
            CancellationToken ct = default
        );
    }
}
