/*
 * Exposes radio station lookups and filter lists by passing each call straight to a
 * RadioRepository that each instance creates for itself. Country and genre filter lists are kept
 * in static properties, so one load serves all instances until LoadFilterCache runs again while
 * either list is null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Core;
using rallaLio.Models;

namespace rallaLio.ViewModels;

internal sealed class RadioPageViewModel
{
    #region Public Properties

    /// <summary>
    /// Static, so shared by every instance; stays null until LoadFilterCache or outside code sets
    /// it.
    /// </summary>
    public static List<RadioFilterModel> FilterCountry_Cache { get; set; }
    public static List<RadioFilterModel> FilterGenre_Cache { get; set; }

    #endregion Public Properties

    #region Public Constructors

    public RadioPageViewModel()
    {
        _repo = new RadioRepository();
    }

    #endregion Public Constructors

    #region Public Methods

    public async Task<List<RadioFilterModel>> FilterCountry()
    {
        return await _repo.GetCountryFilters();
    }

    public async Task<List<RadioFilterModel>> FilterGenre()
    {
        return await _repo.GetGenreFilters();
    }

    public async Task<List<RadioModel>> GetStation()
    {
        return await _repo.GetStations();
    }

    public async Task<List<RadioModel>> GetStation(string query, string[] country, string[] genre, string StationFlags)
    {
        // Empty country or genre arrays are handed on as null; a null array throws here, since
        // Length is read.
        country = country.Length == 0 ? null : country;
        genre = genre.Length == 0 ? null : genre;

        return await _repo.SearchStations(query, country, genre, StationFlags);
    }

    public async Task<RadioModel> GetStation(long id, int SourceI)
    {
        return await _repo.GetStation(id, SourceI);
    }

    public async Task<RadioModel> GetStationSource(long id, int SourceI)
    {
        return await _repo.GetStationSource(id, SourceI);
    }

    /// <summary>
    /// If either list is missing, both are fetched again, country first, then genre.
    /// </summary>
    public async Task LoadFilterCache()
    {
        // Only query if it's the first time
        if (FilterCountry_Cache != null && FilterGenre_Cache != null)
            return;

        FilterCountry_Cache = await FilterCountry();
        FilterGenre_Cache = await FilterGenre();
    }

    #endregion Public Methods

    #region Private Methods

    private readonly RadioRepository _repo;

    #endregion Private Methods
}
