using System;

namespace DependencyUpdater.Globals;

public static class Symbol
{
    #region [-> Properties <-]

    /// <summary>
    /// The features that need a 64-bit process
    /// </summary>
    public static FeatureLock BackgroundFeatureLock { get; } = new();

    #endregion
}

public class FeatureLock
{
    #region [-> Methods <-]

    /// <summary>
    /// The bitness of this process: "64bit" unlocks the features
    /// </summary>
    public string Solve() => Environment.Is64BitProcess ? "64bit" : "32";

    #endregion
}
