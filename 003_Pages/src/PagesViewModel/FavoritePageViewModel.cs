/*
 * Looks up a saved favorite by a partial id in the favorites dictionary that belongs to a given
 * service. It returns the favorite's key paired with its stored URL.
 */
using System.Collections.Generic;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;

namespace rallaLio.PagesViewModel;

public class FavoritePageViewModel
{
    /// <summary>
    /// The result is nullable so callers can tell a missing match apart from a found pair.
    /// </summary>
    public KeyValuePair<string, string>? GetFavoriteIdAndFullUrl(string id, ServicesEnum service)
    {
        Dictionary<string, FavoriteModel> favsList = null;

        // A service without a case here leaves the dictionary null, and the method returns null.
        switch (service)
        {
            case ServicesEnum.Openload:
                favsList = ApplicationService.OpenloadFavorites;
                break;
            case ServicesEnum.YOUTUBE:
                favsList = ApplicationService.YouTubeFavorites;
                break;
            case ServicesEnum.Aparat:
                favsList = ApplicationService.AparatFavorites;
                break;
            case ServicesEnum.Telewebion:
                favsList = ApplicationService.TelewebionFavorites;
                break;
            case ServicesEnum.Rubika:
                favsList = ApplicationService.RubikaFavorites;
                break;
            case ServicesEnum.File:
                favsList = ApplicationService.FileFavorites;
                break;
            case ServicesEnum.Nasimu:
                favsList = ApplicationService.NasimuFavorites;
                break;
            case ServicesEnum.WebTv:
                favsList = ApplicationService.WebTvFavorites;
                break;
            case ServicesEnum.WEB:
                favsList = ApplicationService.WebFavorites;
                break;
            case ServicesEnum.Other:
                favsList = ApplicationService.OtherFavorites;
                break;
        }
        if (favsList == null)
        {
            return null;
        }
        // Matches by substring on VideoUrlId, so the first favorite in enumeration order whose id
        // contains the given text wins; e.g. id "abc" matches a stored "xabcx".
        foreach (KeyValuePair<string, FavoriteModel> favorite in favsList)
        {
            if (favorite.Value.VideoUrlId.Contains(id))
            {
                return new(favorite.Key, favorite.Value.URL);
            }
        }

        // Null here means no favorite matched.
        return null;
    }
}
