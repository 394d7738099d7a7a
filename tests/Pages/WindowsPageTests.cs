using rallaLio.Models;
using rallaLio.Services;
using Xunit;

namespace Program.Tests.Pages;

public class WindowsPageTests
{
    [Fact]
    public void OnlyWindowsWithATitleAreListed()
    {
        Assert.All(ApplicationService.WindowManager.GetAllNameWindows(), title => Assert.False(string.IsNullOrEmpty(title)));
    }

    [Fact]
    public async Task AWindowThatIsNotOpenLeavesTheAppAsItIs()
    {
        // the app's window is not touched (there is none here)
        await ApplicationService.WindowManager.ReSizeApp(new WindowsModel { Index = 1, Title = "No window has this title" });
        // An empty title must also leave the app as it is; the test passes only if neither call
        // throws.
        await ApplicationService.WindowManager.ReSizeApp(new WindowsModel { Index = 2, Title = "" });
    }
}
