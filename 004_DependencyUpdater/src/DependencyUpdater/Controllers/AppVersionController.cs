/*
 * Fetches update data and partner status from a remote host, caching each result in a static
 * property so all instances share one successful load per process. OnCheckVersion loads once, then
 * calls the other-apps callback before the new-version callback; an exception during the fetch
 * returns without calling either. OnCheckPartnerStatus loads the partner list once and returns the
 * first entry whose Id matches, or null. A failed load leaves its cache null, so the next call
 * tries again.
 */
using DependencyUpdater.Exceptions;
using DependencyUpdater.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DependencyUpdater.Controllers;

public class AppVersionController
{
    #region [-> Constructor <-]

    public AppVersionController()
    {
        this._httpClient = new();
    }

    #endregion

    #region [-> Properties and fields <-]

    private static CheckUpdateModel? CheckUpdateModel { get; set; }

    private static List<OthersAppCheck>? PartnerStatus { get; set; }

    #endregion

    #region [-> Fields <-]

    #region Http Client Field

    private readonly RestService _httpClient;

    #endregion

    #region Private Fields

    /// <summary>
    /// Falls back to a fixed host when DEPENDENCYUPDATER_HOST is unset; the URL fields below read
    /// it once per instance, at construction.
    /// </summary>
    private static string UpdateHost => Environment.GetEnvironmentVariable("DEPENDENCYUPDATER_HOST") ?? "https://updates.example";

    private readonly string _versionJson = UpdateHost + "/DependencyUpdater/versions.json";
    private readonly string _appsDataJson = UpdateHost + "/AppsDataJson/AppsData.json";
    private readonly string _partnerStatusJson = UpdateHost + "/GoogleAd/PartnerStatus.json";

    #endregion

    #endregion

    #region [-> Methods <-]

    public async Task OnCheckVersion(Action<NewVersionModel> newVersionCallback,
        Action<OthersAppModel[]> ourAppsCallback)
    {
        try
        {
            if (CheckUpdateModel is null)
            {
                CheckUpdateModel = await this._httpClient.GetAsync<CheckUpdateModel>(this._versionJson, this._appsDataJson);
            }
        }
        catch (Exception)
        {
            return;
        }

        // If the fetch returned null, no callback runs; a null callback is simply skipped.
        if (CheckUpdateModel is not null)
            if (ourAppsCallback != null)
                ourAppsCallback(CheckUpdateModel.OthersApp);
        
        if (CheckUpdateModel is not null)
            if (newVersionCallback != null)
                newVersionCallback(CheckUpdateModel.NewVersion);
    }
    
    public async Task<OthersAppCheck?> OnCheckPartnerStatus(string partnerId)
    {
        try
        {
            if (PartnerStatus is null)
            {
                PartnerStatus = await this._httpClient.GetAsync<List<OthersAppCheck>>(this._versionJson, this._partnerStatusJson);
            }
        }
        catch (Exception)
        {
            return null;
        }

        OthersAppCheck? partner = null;
        
        if (PartnerStatus is not null)
            partner = PartnerStatus.FirstOrDefault(x => x.Id == partnerId);
        
        return partner;
    }

    #endregion
}
