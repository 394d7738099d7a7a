using Microsoft.UI.Xaml;
using Newtonsoft.Json.Linq;
using rallaLio.Logic;
using rallaLio.Services;
using Xunit;

namespace Program.Tests.Pages;

public class ShortcutTests
{
    // The shortcuts' folder of a fresh user, with the files given (none: the shipped defaults are written at the first load)
    private static string UseShortcutFolder(params (string Script, string Keys, int Times)[] shortcuts)
    {
        // A new temporary data folder each call, through XDG_DATA_HOME, so shortcut files written
        // by another test are not read.
        string data = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
        string folder = Path.Combine(data, "rallaLio", "config", "shortcut");
        // The folder is made only when files are given. Otherwise the first load writes the six
        // shipped defaults, counted below.
        if (shortcuts.Length > 0) Directory.CreateDirectory(folder);
        foreach (var (script, keys, times) in shortcuts)
            File.WriteAllText(Path.Combine(folder, script + ".json"), new JObject { ["name"] = script, ["keys"] = keys, ["times"] = times }.ToString());
        return folder;
    }

    [Fact]
    public void TheShippedShortcutsAreWrittenAndRead()
    {
        string folder = UseShortcutFolder();
        var logic = new ShortcutLogic();

        Assert.Equal("Ctrl+Shift+I", logic.ShortcutKeys(logic.ShortcutName("toggleDevTools")));
        Assert.Equal("Ctrl+M", logic.ShortcutKeys(logic.ShortcutName("Minimize_dorvaTor")));
        Assert.Equal(6, Directory.GetFiles(folder, "*.json").Length);
    }

    [Fact]
    public void UsingAShortcutCountsAndSavesIt()
    {
        string folder = UseShortcutFolder(("mute", "Ctrl+U", 2), ("Reload_Page", "F5", 0));

        // A script is found from the host of a dorvaTorGo address or from the path of an https
        // one.
        Assert.Equal("Ctrl+U", ShortcutLogic.GetShortcutKeyString(new Uri("dorvaTorGo://mute")));
        Assert.Equal("F5", ShortcutLogic.GetShortcutKeyString(new Uri("https://localhost/Reload_Page")));

        // Each lookup adds one to "times" and saves it: mute goes from 2 to 3 on disk, Reload_Page
        // from 0 to 1.
        Assert.Equal(3, (int)JObject.Parse(File.ReadAllText(Path.Combine(folder, "mute.json")))["times"]!);
        Assert.Equal(1, new ShortcutLogic().GetExtensionButton("Reload_Page").Times);
        // An unknown script throws rather than returning a default.
        Assert.Throws<KeyNotFoundException>(() => ShortcutLogic.GetShortcutKeyString(new Uri("dorvaTorGo://nothing")));
    }

    [Fact]
    public void EachScriptsKeysRunItsAction()
    {
        UseShortcutFolder();
        var checker = new ShortcutChecker(null!);

        Assert.All(new[] { "Ctrl+Shift+I", "Ctrl+Shift+D", "Ctrl+Shift+L", "Ctrl+Shift+Delete", "Ctrl+Shift+W", "Ctrl+M" },
            keys => Assert.True(checker.IsShortcutValid(keys)));
        Assert.False(checker.IsShortcutValid("Ctrl+Q"));

        checker.InvokeAction("Ctrl+Q", null!);         // unknown keys: nothing
        checker.InvokeAction("Ctrl+Shift+D", null!);
        // The theme lives on the static ApplicationService.AppSettingModel. Dark then Light checks
        // that each key sets its own value.
        Assert.Equal(ElementTheme.Dark, ApplicationService.AppSettingModel.Theme);
        checker.InvokeAction("Ctrl+Shift+L", null!);
        Assert.Equal(ElementTheme.Light, ApplicationService.AppSettingModel.Theme);
        checker.InvokeAction("Ctrl+Shift+W", null!);   // close all: no home page is open
        // minimise reaches the main window, which does not exist off Windows
        var noWindow = Assert.ThrowsAny<Exception>(() => checker.InvokeAction("Ctrl+M", null!));
        // The stack trace shows the failure came from the minimise step itself, not from an
        // earlier step of InvokeAction.
        Assert.Contains("MinimizeLogic.MinimizeWindow", noWindow.StackTrace);
    }
}
