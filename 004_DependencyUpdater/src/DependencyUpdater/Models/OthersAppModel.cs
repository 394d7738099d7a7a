/*
 * Entry in the other-apps array handed to the OnCheckVersion callback; every field, including
 * MEDIA_URL, stays a plain string.
 */
#region

using Newtonsoft.Json;

#endregion

namespace DependencyUpdater.Models;

public class OthersAppModel
{
    #region [-> Properties <-]

    [JsonProperty("MEDIA_URL")]
    public string MEDIA_URL { get; set; }
    [JsonProperty("TITLE")]
    public string TITLE { get; set; }
    [JsonProperty("URL")]
    public string URL { get; set; }

    #endregion
}
