using System.Reflection;

namespace uPlay_r
{
    /// <summary>
    /// The version of this build of the app
    /// </summary>
    public static class ReleaseInfo
    {
        private static readonly System.Version Version = Assembly.GetExecutingAssembly().GetName().Version ?? new System.Version(1, 0, 0, 0);

        /// <summary>major.minor.build</summary>
        public static string ReleaseText => Version.ToString(3);

        /// <summary>major.minor.build.revision</summary>
        public static string ReleaseBuild => Version.ToString(4);
    }
}
