/*
 * Wraps a station-directory JSON API. Each method builds a relative path from the format fields
 * below and passes it with the base URL to HttpJsonRequest.GetAsync, returning the deserialized
 * result. Only the two single-station lookups check that result, logging and returning null when
 * it is missing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Models;

namespace rallaLio.Helpers
{
    internal sealed class RadioService : HttpJsonRequest
    {
        private string statusMessage = "";
        /// <summary>
        /// Read on every access, so a change to the environment variable takes effect on the next
        /// request without recreating the service.
        /// </summary>
        private string baseUrl => Environment.GetEnvironmentVariable("RADIO_API_URL") ?? "https://all.api.radio-browser.info/";
        /// <summary>
        /// The fourth placeholder is appended with no separator, so flags must supply its own
        /// leading ampersand or be empty.
        /// </summary>
        private string searchPath = "json/stations/search?name={0}&country={1}&language={2}{3}";
        private string detailsPath = "json/stations/byuuid/{0}";
        private string countriesPath = "json/countries";
        private string languagesPath = "json/languages";
        private string topStationsPath = "json/stations/topclick/100";
        private string clickPath = "json/url/{0}";

        internal async Task<List<RadioFilterModel>> GetCountriesAsync()
        {
            return await HttpJsonRequest.GetAsync<List<RadioFilterModel>>(baseUrl, countriesPath);
        }

        internal async Task<List<RadioFilterModel>> GetLanguagesAsync()
        {
            return await HttpJsonRequest.GetAsync<List<RadioFilterModel>>(baseUrl, languagesPath);
        }

        internal async Task<List<RadioModel>> GetTopStationsAsync()
        {
            return await HttpJsonRequest.GetAsync<List<RadioModel>>(baseUrl, topStationsPath);
        }

        internal async Task<List<RadioModel>> SearchStationsAsync(string name, string country, string language, string flags)
        {
            // Arguments go into the query string exactly as given, without escaping.
            return await HttpJsonRequest.GetAsync<List<RadioModel>>(baseUrl, string.Format(searchPath, name, country, language, flags));
        }

        internal async Task<RadioModel> GetStationLinkAsync(long stationId, int index)
        {
            // This endpoint is deserialized as a single object, unlike the details lookup, which
            // expects a list.
            RadioModel station = await HttpJsonRequest.GetAsync<RadioModel>(baseUrl, string.Format(clickPath, stationId));
            if (station != null)
                return station;

            Log.Write(statusMessage, Array.Empty<object>());
            return null;
        }

        internal async Task<RadioModel> GetStationDetailsAsync(long stationId, int index)
        {
            List<RadioModel> stations = await HttpJsonRequest.GetAsync<List<RadioModel>>(baseUrl, string.Format(detailsPath, stationId));
            // Example: index 0 on a one-element list returns that element, while index 1 fails the
            // check and returns null.
            if (stations != null && index < stations.Count)
                return stations[index];

            Log.Write(statusMessage, Array.Empty<object>());
            return null;
        }
    }
}
