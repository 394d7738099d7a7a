/*
 * Maps each dependency to a local download path and a source URL through two parallel switches
 * over the same values; WindowsAppRuntime defers to RuntimePath and RuntimeUrl instead of a fixed
 * string.
 */
using DependencyUpdater.Enums;
using System;

namespace DependencyUpdater.Models
{
    internal partial class InstallationInfoModels
    {
        /// <summary>
        /// Returned paths hold a literal %temp% token that nothing here expands.
        /// </summary>
        public string FilePath(DependencyEnum dependency)
        {
            switch (dependency)
            {
                case DependencyEnum.DesktopAppInstaller:
                    return "%temp%\\DesktopAppInstaller.msixbundle";

                case DependencyEnum.VisualStudioRuntime:
                    return "%temp%\\vc_redist.x64.exe";

                // Both .NET desktop runtimes share one file name, so they write to the same temp
                // path.
                case DependencyEnum.DotNet_Desktop_6_0:
                case DependencyEnum.DotNet_Desktop_7_0_Preview:
                    return "%temp%\\windowsdesktop-runtime-win-x64.exe";

                case DependencyEnum.WindowsAppRuntime:
                    return RuntimePath();

                default:
                    // Any value without a case throws here, so a new enum member needs a case in
                    // both methods.
                    throw new ArgumentOutOfRangeException();
            }
        }
        public string UrlResource(DependencyEnum dependency)
        {
            switch (dependency)
            {
                case DependencyEnum.DesktopAppInstaller:
                    return "https://github.com/microsoft/winget-cli/releases/latest/download/Microsoft.DesktopAppInstaller_8wekyb3d8bbwe.msixbundle";

                case DependencyEnum.VisualStudioRuntime:
                    return "https://aka.ms/vs/17/release/vc_redist.x64.exe";

                // The .NET URLs pin exact releases, while the installer link above points at the
                // latest release.
                case DependencyEnum.DotNet_Desktop_6_0:
                    return "https://dotnetcli.azureedge.net/dotnet/WindowsDesktop/6.0.10/windowsdesktop-runtime-6.0.10-win-x64.exe";

                case DependencyEnum.DotNet_Desktop_7_0_Preview:
                    return "https://download.visualstudio.microsoft.com/download/pr/0673b837-370e-4a07-968e-02c0f0e00fe1/a16408258a59c12fda9f64604911857d/windowsdesktop-runtime-7.0.0-preview.5.22302.5-win-x64.exe";

                case DependencyEnum.WindowsAppRuntime:
                    return RuntimeUrl();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
