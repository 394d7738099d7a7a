/*
 * Newtonsoft.Json shape for a newsletter entry; upper-case JSON keys map to properties, and the
 * link fields deserialize into Uri objects.
 */
using Newtonsoft.Json;
using System;

namespace DependencyUpdater.Models;

public class NewsLetterModel
{
    #region [-> Properties <-]

    [JsonProperty("ICON")]
    public Uri ICON { get; set; }

    [JsonProperty("MEDIA_URL")]
    public Uri[] MEDIA_URL { get; set; }
    [JsonProperty("TITLE")]
    public string TITLE { get; set; }
    [JsonProperty("URL")]
    public Uri URL { get; set; }

    #endregion
}
