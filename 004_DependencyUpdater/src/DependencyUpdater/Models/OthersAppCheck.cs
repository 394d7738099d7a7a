/*
 * Deserialized partner status entry; OnCheckPartnerStatus matches Id exactly and returns the whole
 * entry to its caller.
 */
#region

using Newtonsoft.Json;

#endregion

namespace DependencyUpdater.Models;

public class OthersAppCheck
{
    #region [-> Properties <-]

    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("status")]
    public bool Status { get; set; }

    [JsonProperty("file")]
    public string File { get; set; }

    #endregion
}
