using System.Collections.Generic;

namespace rallaLio.Models
{
    /// <summary>
    /// A search of the radio directory: its words and the filters (countries, genres) that narrow it
    /// </summary>
    public class RadioSearch
    {
        public RadioSearch(IEnumerable<RadioFilterModel> filters, string keyWord)
        {
            Filters = filters;
            KeyWord = keyWord;
        }

        /// <summary>
        /// A search by one filter more
        /// </summary>
        public RadioSearch(RadioFilterModel filter, string keyWord) : this(new[] { filter }, keyWord)
        {
            Filter = filter;
        }

        public IEnumerable<RadioFilterModel> Filters { get; }

        public RadioFilterModel Filter { get; }

        public string KeyWord { get; }
    }
}
