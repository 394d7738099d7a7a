// Test helper: off Windows, WinRT's module object cannot start COM, so its constructor throws; the half-made
// object stays finalizable and, once collected, its finalizer crashes the test host. A WinUI type that a test
// makes (DependencyTests' dialog) leaves one. Set in advance one with nothing to finalize: WinUI types still
// fail as before, inside the test.
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Program.Tests.Support;

internal static class WinRTOffWindows
{
    [ModuleInitializer]
    internal static void Initialize()
    {
        if (OperatingSystem.IsWindows())
            return;
        Type type = typeof(WinRT.IObjectReference).Assembly.GetType("WinRT.WinRTModule")!;
        object module = RuntimeHelpers.GetUninitializedObject(type);
        GC.SuppressFinalize(module);
        type.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic)!.SetValue(null, module);
    }
}
