using DependencyUpdater.Enums;
using System;

namespace DependencyUpdater.Models
{
    internal partial class InstallationInfoModels
    {
        public string FilePath(DependencyEnum dependency)
        {
            switch (dependency)
            {
                case DependencyEnum.DesktopAppInstaller:
                    return "%temp%\\DesktopAppInstaller.msixbundle";

                case DependencyEnum.VisualStudioRuntime:
                    return "%temp%\\vc_redist.x64.exe";

                case DependencyEnum.DotNet_Desktop_6_0:
                case DependencyEnum.DotNet_Desktop_7_0_Preview:
                    return "%temp%\\aspnetcore-runtime-win-x64.exe";

                case DependencyEnum.WindowsAppRuntime:
                    return RuntimePath();

                default:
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

                case DependencyEnum.DotNet_Desktop_6_0:
                    return "https://dotnetcli.azureedge.net/dotnet/Runtime/6.0.10/dotnet-runtime-6.0.10-win-x64.exe";

                case DependencyEnum.DotNet_Desktop_7_0_Preview:
                    return "https://download.visualstudio.microsoft.com/download/pr/010728d6-7c7c-4917-918f-77187eeda012/59ad31bb641bc1e39c05b3f37abb6488/aspnetcore-runtime-7.0.0-preview.5.22301.12-win-x64.exe";

                case DependencyEnum.WindowsAppRuntime:
                    return RuntimeUrl();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
