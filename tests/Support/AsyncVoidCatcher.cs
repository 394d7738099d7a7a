// Test helper: a synchronization context that runs posted work at once and keeps what it throws,
// so that the failure of an async void method (a WinUI dialog, off Windows) can be seen by the test.
namespace Program.Tests.Support;

public sealed class AsyncVoidCatcher : SynchronizationContext
{
    public List<Exception> Errors { get; } = new();

    public override void Post(SendOrPostCallback callback, object? state)
    {
        // Runs the work inline on the posting thread, so an async void failure is caught before
        // the poster continues.
        try { callback(state); }
        catch (Exception e) { Errors.Add(e); }
    }

    public static async Task<List<Exception>> RunAsync(Func<Task> action)
    {
        var previous = Current;
        var catcher = new AsyncVoidCatcher();
        SetSynchronizationContext(catcher);
        try { await action(); }
        finally { SetSynchronizationContext(previous); }
        // If action throws, await rethrows it and this line is not reached.
        return catcher.Errors;
    }
}
