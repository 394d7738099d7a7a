using System;
using System.IO;
using uPlay_r;

namespace rallaLio.Extensions
{
    public static class RestApiHelper
    {
        private static string LastVersionFile => Path.Combine(StorageHelper.AppDataFolderPath, "lastVersion");

        /// <summary>
        /// The version of the app that ran last (null the first time); the running version is kept for the next time
        /// </summary>
        public static String CheckVersion()
        {
            String lastVersion = File.Exists(LastVersionFile) ? File.ReadAllText(LastVersionFile) : null;

            Directory.CreateDirectory(Path.GetDirectoryName(LastVersionFile));
            File.WriteAllText(LastVersionFile, ReleaseInfo.ReleaseBuild);

            return lastVersion;
        }
    }
}
