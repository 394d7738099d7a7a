/*
 * Holds the parsed reply of an update check: one new-version entry plus arrays of newsletter and
 * other-app entries, each mapped by Newtonsoft attributes to the JSON field with the same name.
 */
using Newtonsoft.Json;

namespace DependencyUpdater.Models;

public class CheckUpdateModel
{
    private NewVersionModel newVersion;
    private NewsLetterModel[] newsLetter;
    private OthersAppModel[] othersApp;

    [JsonProperty("newVersion")] public NewVersionModel NewVersion { get => this.newVersion; set => this.newVersion = value; }
    [JsonProperty("newsLetter")] public NewsLetterModel[] NewsLetter { get => this.newsLetter; set => this.newsLetter = value; }
    [JsonProperty("othersApp")] public OthersAppModel[] OthersApp { get => this.othersApp; set => this.othersApp = value; }
}
