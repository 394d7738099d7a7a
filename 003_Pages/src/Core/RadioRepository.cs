using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Helpers;
using rallaLio.Models;

namespace rallaLio.Core;

internal sealed class RadioRepository
{
    #region Public Constructors

    public RadioRepository()
    {
        _service = new RadioService();
    }

    #endregion Public Constructors

    #region Public Methods

    public async Task<List<RadioFilterModel>> GetCountryFilters()
    {
        List<RadioFilterModel> filters = await _service.GetCountriesAsync();
        // A failed request yields null, which is passed on unchanged.
        filters?.ForEach(filter => filter.FilterType = FilterType.Country);
        return filters;
    }

    public async Task<List<RadioFilterModel>> GetGenreFilters()
    {
        // The genre filters are the directory's language list, marked as FilterType.Genre.
        List<RadioFilterModel> filters = await _service.GetLanguagesAsync();
        filters?.ForEach(filter => filter.FilterType = FilterType.Genre);
        return filters;
    }

    public async Task<List<RadioModel>> GetStations()
    {
        return await _service.GetTopStationsAsync();
    }

    public async Task<List<RadioModel>> SearchStations(string query, string[] country, string[] genre, string StationFlags)
    {
        // Each array is joined with commas before escaping, so ["DE","AT"] becomes "DE%2CAT".
        // StationFlags is not escaped and follows the language value directly, so it must already
        // be query text starting with "&".
        return await _service.SearchStationsAsync(Escape(query), Escape(country), Escape(genre), StationFlags);
    }

    public async Task<RadioModel> GetStation(long id, int SourceI)
    {
        // SourceI picks one entry of the list returned for id. An index past the end gives null.
        return await _service.GetStationDetailsAsync(id, SourceI);
    }

    public async Task<RadioModel> GetStationSource(long id, int SourceI)
    {
        return await _service.GetStationLinkAsync(id, SourceI);
    }

    #endregion Public Methods

    #region Private Methods

    private readonly RadioService _service;

    // No filter (null) sends an empty value: the directory then does not narrow by it
    private static string Escape(string[] values) => values == null ? string.Empty : Escape(string.Join(",", values));

    private static string Escape(string value) => Uri.EscapeDataString(value ?? string.Empty);

    #endregion Private Methods
}
