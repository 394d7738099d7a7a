using DependencyUpdater;
using DependencyUpdater.Controllers;
using DependencyUpdater.Enums;
using DependencyUpdater.Models;
using Microsoft.UI.Xaml;
using Program.Tests.Support;
using Xunit;

namespace Program.Tests.DependencyUpdater;

public class DependencyTests
{
    // Off Windows a WinUI ContentDialog cannot be made: the error dialog shows up as that failure.
    private static bool ShowedDialog(List<Exception> errors) =>
        errors.Any(e => e.StackTrace!.Contains(nameof(Dependency) + ".ShowContentDialog"));

    /// <summary>
    /// An unknown scheme, an unknown dependency, an unknown verb and WebView2 all end at the error
    /// dialog. WebView2 has no download URL, as Enum2Url shows below.
    /// </summary>
    [Theory]
    [InlineData("otherscheme?install?WebView2")]
    [InlineData("dependencyupdater?install?NoSuchDependency")]
    [InlineData("dependencyupdater?backend?NoSuchDependency")]
    [InlineData("dependencyupdater?install?WebView2")]
    public async Task BadCommandsShowTheErrorDialog(string command)
    {
        var dependency = new Dependency(null, ElementTheme.Default);

        // AsyncVoidCatcher collects the errors thrown after the call returns.
        var errors = await AsyncVoidCatcher.RunAsync(() => dependency.ExecuteUserCommand(command));

        Assert.True(ShowedDialog(errors));
    }

    [Fact]
    public async Task InstallCommandStartsTheDownloadedInstaller()
    {
        string appData = Directory.CreateTempSubdirectory().FullName;
        // .NET on Linux takes the application data folder from XDG_CONFIG_HOME, so the installer
        // is looked for here.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
        // A file already at the installer path is taken as the downloaded installer. Its name is
        // the prefix plus the enum name.
        string installer = Path.Combine(appData, CommandModel.InstallerPrefix + nameof(DependencyEnum.VisualStudioRuntime));
        string marker = Path.Combine(appData, "installed");
        Directory.CreateDirectory(Path.GetDirectoryName(installer)!);
        // The script only touches the marker, so the marker existing proves the installer was
        // started.
        File.WriteAllText(installer, $"#!/bin/sh\ntouch '{marker}'\n");
        File.SetUnixFileMode(installer, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        var dependency = new Dependency(null, ElementTheme.Default);

        // Surrounding spaces and the case of the scheme, verb and name do not matter.
        var errors = await AsyncVoidCatcher.RunAsync(() => dependency.ExecuteUserCommand(" DependencyUpdater?Install?visualstudioruntime "));

        Assert.Empty(errors);
        // The installer runs as its own process. Wait up to 5 s (50 × 100 ms) for the marker.
        for (int i = 0; i < 50 && !File.Exists(marker); i++) await Task.Delay(100);
        Assert.True(File.Exists(marker));
    }

    [Fact]
    public void EachDependencyHasItsDownloadAndFile()
    {
        var info = new InstallationInfoModels();
        var controller = new DependencyController();

        Assert.Equal("https://aka.ms/vs/17/release/vc_redist.x64.exe", controller.Enum2Url(DependencyEnum.VisualStudioRuntime));
        Assert.EndsWith("windowsappruntimeinstall-x64.exe", controller.Enum2Url(DependencyEnum.WindowsAppRuntime));
        Assert.Equal("%temp%\\windowsappruntimeinstall-x64.exe", info.FilePath(DependencyEnum.WindowsAppRuntime));
        Assert.Equal("%temp%\\windowsdesktop-runtime-win-x64.exe", info.FilePath(DependencyEnum.DotNet_Desktop_7_0_Preview));
        Assert.EndsWith("/windowsdesktop-runtime-6.0.10-win-x64.exe", controller.Enum2Url(DependencyEnum.DotNet_Desktop_6_0));
        Assert.Contains("/windowsdesktop-runtime-7.0.0-preview.", controller.Enum2Url(DependencyEnum.DotNet_Desktop_7_0_Preview));
        Assert.Null(controller.Enum2Url(DependencyEnum.WebView2));
        // DotNet has no installer file name, so FilePath throws for it.
        Assert.Throws<ArgumentOutOfRangeException>(() => info.FilePath(DependencyEnum.DotNet));
    }
}
