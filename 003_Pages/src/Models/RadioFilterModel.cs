using Newtonsoft.Json;
using rallaLio.Enums;

namespace rallaLio.Models
{
    /// <summary>
    /// A country or a genre of the radio directory (its countries and languages lists), by which the stations are filtered
    /// </summary>
    public class RadioFilterModel
    {
        public RadioFilterModel(FilterType filterType, string name)
        {
            FilterType = filterType;
            Name = name;
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonIgnore]
        public FilterType FilterType { get; set; }
    }
}
