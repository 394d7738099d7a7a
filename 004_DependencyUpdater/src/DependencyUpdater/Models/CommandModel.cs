/*
 * String constants: the command scheme with its install and backend words, an installer name
 * prefix, and two Chrome DevTools Protocol methods (clear cache, clear cookies) with an empty JSON
 * parameter object.
 */
namespace DependencyUpdater.Models;

/// <summary>
/// The words of a user command: scheme?install?Name or scheme?backend?Name
/// </summary>
public static class CommandModel
{
    #region [-> Properties <-]

    public const string Scheme = "dependencyupdater";
    public const string Install = "install";
    public const string Backend = "backend";

    public const string InstallerPrefix = "DependencyUpdater/Installer_";

    public const string DevToolsMethod = "Network.clearBrowserCache";
    public const string DevToolsAltMethod = "Network.clearBrowserCookies";
    public const string DevToolsParameters = "{}";

    #endregion
}
