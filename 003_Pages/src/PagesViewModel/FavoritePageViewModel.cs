using System.Collections.Generic;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;

namespace rallaLio.PagesViewModel;

public class FavoritePageViewModel
{
    public KeyValuePair<string, string>? GetFavoriteIdAndFullUrl(string id, ServicesEnum service)
    {
        Dictionary<string, FavoriteModel> favsList = null;

        switch (service)
        {
            case ServicesEnum.Openload:
                favsList = ApplicationService.fo;
                break;
            case ServicesEnum.YOUTUBE:
                favsList = ApplicationService.fy;
                break;
            case ServicesEnum.Aparat:
                favsList = ApplicationService.fa;
                break;
            case ServicesEnum.Telewebion:
                favsList = ApplicationService.ft;
                break;
            case ServicesEnum.Rubika:
                favsList = ApplicationService.fr;
                break;
            case ServicesEnum.File:
                favsList = ApplicationService.ff;
                break;
            case ServicesEnum.Nasimu:
                favsList = ApplicationService.fn;
                break;
            case ServicesEnum.WebTv:
                favsList = ApplicationService.fw;
                break;
            case ServicesEnum.WEB:
                favsList = ApplicationService.fwb;
                break;
            case ServicesEnum.Other:
                favsList = ApplicationService.fotr;
                break;
        }
        if (favsList == null)
        {
            return null;
        }
        foreach (KeyValuePair<string, FavoriteModel> ooo in favsList)
        {
            if (ooo.Value.VideoUrlId.Contains(id))
            {
                return new(ooo.Key, ooo.Value.URL);
            }
        }

        return null;
    }
}
