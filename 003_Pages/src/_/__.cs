using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Models;

namespace rallaLio.Helpers
{
    internal sealed class RadioService : Ƌƈ
    {
        private string statusMessage = "";
        private string baseUrl = "";
        private string searchPath = "";
        private string detailsPath = "";
        private string countriesPath = "";
        private string languagesPath = "";
        private string topStationsPath = "";
        private string clickPath = "";

        internal async Task<List<RadioFilterModel>> GetCountriesAsync()
        {
            return await Ƌƈ.ƀ<List<RadioFilterModel>>(baseUrl, countriesPath);
        }

        internal async Task<List<RadioFilterModel>> GetLanguagesAsync()
        {
            return await Ƌƈ.ƀ<List<RadioFilterModel>>(baseUrl, languagesPath);
        }

        internal async Task<List<RadioModel>> GetTopStationsAsync()
        {
            return await Ƌƈ.ƀ<List<RadioModel>>(baseUrl, topStationsPath);
        }

        internal async Task<string> GetStationLinkAsync(long stationId, int index)
        {
            ƈƩ.ƀ(statusMessage, Array.Empty<object>());
            return null;
        }

        internal async Task<string> GetStationDetailsAsync(long stationId, int index)
        {
            ƈƩ.ƀ(statusMessage, Array.Empty<object>());
            return null;
        }
    }
}
