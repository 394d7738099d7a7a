using Newtonsoft.Json;
using System;

namespace DependencyUpdater.Models;

/// <summary>
/// Shape of the "newVersion" object in AppsData.json. Its keys are upper case, so each property
/// names its key explicitly.
/// </summary>
public class NewVersionModel
{
    #region [-> Properties <-]

    /// <summary>
    /// Read with its offset kept. For example, "2026-11-30T00:00:00+00:00" keeps the +00:00 zone.
    /// </summary>
    [JsonProperty("DATE")]
    public DateTimeOffset DATE { get; set; }

    [JsonProperty("DESCRIBE")]
    public string DESCRIBE { get; set; }

    [JsonProperty("TITLE")]
    public string TITLE { get; set; }

    [JsonProperty("URL")]
    public string URL { get; set; }

    [JsonProperty("VERSION")]
    public string VERSION { get; set; }

    /// <summary>
    /// Whether this version is newer than the running app
    /// </summary>
    [JsonIgnore]
    public bool IsUpdateAvaileable => Version.TryParse(VERSION, out Version version) && version > (System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0));

    [JsonProperty("EXTERNAL")]
    public ExternalVersionModel External { get; set; }

    #endregion
}

/// <summary>
/// The versions of the app in the other stores
/// </summary>
public class ExternalVersionModel
{
    [JsonProperty("playstore")]
    public StoreVersionModel playstore { get; set; }
}

public class StoreVersionModel
{
    [JsonProperty("VERSION")]
    public string Version { get; set; }
}
