/*
 * Checks whether the store's published version equals the running build's release text, comparing
 * them position by position; any exception counts as a mismatch.
 */
using System;
using DependencyUpdater.Models;
using uPlay_r;

namespace rallaLio.Utils
{
    public class CheckVersionUtil
    {
        public static bool CheckVersion(NewVersionModel newVersion)
        {
            try
            {
                var androidVersion = newVersion.External.playstore.Version;

                // True is returned only at an index that is last in both sequences, so a shorter
                // store version ends the loop and falls through to false.
                for (int i = 0; i < androidVersion.Length; i++)
                {
                    if (Environment.CurrentDirectory.Contains("W:"))
                    {
                        // When the working directory contains "W:", the expected text is
                        // ReleaseText plus a dot and the build's last three characters, so "1.2"
                        // with build "5678" gives "1.2.678".
                        var ReleaseBuild = ReleaseInfo.ReleaseBuild.Substring(ReleaseInfo.ReleaseBuild.Length - 3);
                        var ReleaseText = $"{ReleaseInfo.ReleaseText}.{ReleaseBuild}";


                        if (!androidVersion[i].Equals(ReleaseText[i]))
                        {
                            return false;
                        }
                        else if (i == ReleaseText.Length - 1 && i == androidVersion.Length - 1)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (!androidVersion[i].Equals(ReleaseInfo.ReleaseText[i]))
                        {
                            return false;
                        }
                        else if (i == ReleaseInfo.ReleaseText.Length - 1 && i == androidVersion.Length - 1)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch 
            {
                // A store version longer than the expected text indexes past its end, and the
                // resulting exception lands here as false.
                return false;
            }
        }
    }
}
