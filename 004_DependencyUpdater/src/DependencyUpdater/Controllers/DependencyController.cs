using DependencyUpdater.Enums;
using DependencyUpdater.Models;
using System;

namespace DependencyUpdater.Controllers;

internal class DependencyController
{
    #region [-> Fields <-]

    private readonly InstallationInfoModels _installationInfo = new();

    #endregion

    #region [-> Methods <-]

    /// <summary>
    /// The download link of the dependency's installer, or null when it has none
    /// </summary>
    public string Enum2Url(DependencyEnum dependency)
    {
        // An ArgumentOutOfRangeException from UrlResource becomes null, which callers treat as
        // having no installer. Any other exception passes through.
        try
        {
            return this._installationInfo.UrlResource(dependency);
        }
        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }

    /// <summary>
    /// The official link shown by "Learn More" when the installation fails
    /// </summary>
    public string Enum2InfoUrl(DependencyEnum dependency) => this.Enum2Url(dependency);

    #endregion
}
