/*
 * Tracks which radio list is loaded and a page index that starts at zero, both held as global
 * static state.
 */
using System.Threading.Tasks;
using rallaLio.Enums;

namespace rallaLio.Managers
{
    /// <summary>
    /// Which radio list the controller browses (countries, their stations) and its page
    /// </summary>
    public static class RadioBrowserMngr
    {
        public static RadioSourceSearchEnum LoadedSearchSource { get; private set; } = RadioSourceSearchEnum.COUNTRY_LIST;

        public static int PageIndex { get; private set; }

        public static void ChangeLoadedSearchSource(RadioSourceSearchEnum source)
        {
            LoadedSearchSource = source;
            // Switching lists starts paging again from the first page.
            PageIndex = 0;
        }

        /// <summary>
        /// Any list other than the country list counts as a child list.
        /// </summary>
        public static bool IsChildren(RadioSourceSearchEnum source) => source != RadioSourceSearchEnum.COUNTRY_LIST;

        public static Task LoadNextPageStationAsync(bool restart)
        {
            // Only moves the index, without loading stations. For example, index 2 becomes 3, or
            // becomes 0 when restart is true.
            PageIndex = restart ? 0 : PageIndex + 1;
            return Task.CompletedTask;
        }
    }
}
