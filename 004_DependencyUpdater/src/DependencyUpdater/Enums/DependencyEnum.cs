/*
 * Dependency names, numbered implicitly from zero in the order declared.
 */
namespace DependencyUpdater.Enums;

public enum DependencyEnum
{
    DesktopAppInstaller,
    VisualStudioRuntime,
    DotNet_Desktop_6_0,
    DotNet_Desktop_7_0_Preview,
    WindowsAppRuntime,
    WebView2,
    DotNet,
    DotNetDesktop
}
