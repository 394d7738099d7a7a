using rallaLio.Handlers;
using Xunit;

namespace Program.Tests.Pages;

public class UriSchemeHandlerTests
{
    [Fact]
    public async Task ASecondStartHandsItsMessageToTheRunningApp()
    {
        // A pipe name unique to this run, so no other instance or test sends or listens on it.
        Environment.SetEnvironmentVariable("RALLALIO_PIPE", "rallaLio.Tests." + Guid.NewGuid().ToString("N"));
        // With no listener yet, SendAsync gives false after the 200 it is given to wait.
        Assert.False(await UriSchemeHandler.SendAsync("nobody listens", 200));

        var handler = new UriSchemeHandler();
        var received = new List<string>();
        var second = new TaskCompletionSource();
        // The task completes at the second message, so the wait below lasts only as long as both
        // take, up to ten seconds.
        handler.OnMessage += message => { lock (received) received.Add(message); if (received.Count == 2) second.TrySetResult(); };

        Assert.True(await UriSchemeHandler.SendAsync("dorvaTorGo://video?url=https://example.org/v1"));
        Assert.True(await UriSchemeHandler.SendAsync("second message"));
        await second.Task.WaitAsync(TimeSpan.FromSeconds(10));
        handler.Close();

        // Messages arrive whole and in the order they were sent.
        Assert.Equal(new[] { "dorvaTorGo://video?url=https://example.org/v1", "second message" }, received);
    }
}
