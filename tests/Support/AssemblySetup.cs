using System.Reflection;
using System.Runtime.CompilerServices;

// The tests point process-wide settings (environment variables) at loopback servers: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests.Support;

internal static class AssemblySetup
{
    // Off Windows a WinRT activation (a WinUI control) fails, but first makes WinRT's module object, whose
    // finalizer then fails again on the finalizer thread and ends the test run. Give WinRT a module object
    // that is never finalized: activations still fail, with their own exception, inside the test.
    [ModuleInitializer]
    internal static void KeepWinRTModuleFromFinalizing()
    {
        // On Windows activations work, so WinRT keeps its own module object.
        if (OperatingSystem.IsWindows()) return;

        Type module = typeof(WinRT.IObjectReference).Assembly.GetType("WinRT.WinRTModule")!;
        // No constructor runs here, and SuppressFinalize means this object's finalizer never runs
        // on the finalizer thread.
        object instance = RuntimeHelpers.GetUninitializedObject(module);
        GC.SuppressFinalize(instance);
        // WinRT reads this private static field, so it takes the object above instead of making
        // its own.
        module.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, instance);
    }
}
