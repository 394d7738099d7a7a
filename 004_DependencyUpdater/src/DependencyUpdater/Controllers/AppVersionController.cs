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

    private readonly DordatiaHttp _httpClient;

    #endregion

    #region Private Fields

    private static string UpdateHost => Environment.GetEnvironmentVariable("DEPENDENCYUPDATER_HOST") ?? "https://updates.example";

    private readonly string _versionJson = UpdateHost + "/DependencyUpdater/versions.json";
    private readonly string _allocAppJson = UpdateHost + "/AppsDataJson/AppsData.json";
    private readonly string _statusAppJson = UpdateHost + "/GoogleAd/PartnerStatus.json";

    #endregion

    #endregion

    #region [-> Methods <-]

    public async Task OnCheckVersion(Action<NewVersionModel> newVersionModel,
        Action<OthersAppModel[]> ourAppsCallback)
    {
        try
        {
            if (CheckUpdateModel is null)
            {
                var httpRequest = await this._httpClient.GetAsync<CheckUpdateModel>(this._versionJson, this._allocAppJson);
                
                CheckUpdateModel = httpRequest;
            }
        }
        catch (Exception)
        {
            return;
        }

        if (CheckUpdateModel is not null)
            if (ourAppsCallback != null)
                ourAppsCallback(CheckUpdateModel.OthersApp);
        
        if (CheckUpdateModel is not null)
            if (newVersionModel != null)
                newVersionModel(CheckUpdateModel.NewVersion);
    }
    
    public async Task<OthersAppCheck?> OnCheckPartnerStatus(string partnerId)
    {
        try
        {
            if (PartnerStatus is null)
            {
                var httpRequest = await this._httpClient.GetAsync<List<OthersAppCheck>>(this._versionJson, this._statusAppJson);
                
                PartnerStatus = httpRequest;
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
