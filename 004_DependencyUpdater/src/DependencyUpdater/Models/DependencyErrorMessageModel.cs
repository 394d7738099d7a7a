/*
 * Fixed error texts; each Prefix/Suffix pair makes a sentence when a name goes between them, e.g.
 * InstallPrefix + "WebView2" + InstallSuffix gives "The dependency 'WebView2' cannot be
 * installed.", while the other two are whole messages.
 */
namespace DependencyUpdater.Models;

public static class DependencyErrorMessageModel
{
    #region [-> Properties <-]

    public const string InvalidCommand = "The command is not valid.";
    public const string BackendPrefix = "The dependency '";
    public const string BackendSuffix = "' cannot be fixed.";
    public const string InstallPrefix = "The dependency '";
    public const string InstallSuffix = "' cannot be installed.";
    public const string InstallFailedPrefix = "The installation of ";
    public const string InstallFailedSuffix = " failed.";
    public const string UnsupportedDependency = "This dependency is not supported.";

    #endregion
}
