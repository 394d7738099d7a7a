// Stand-in for the namespace LibVLCSharp.Platforms.Windows (the WinUI VideoView) of the NuGet package
// LibVLCSharp 3.8.5, used off Windows only. It has only the members that 003_Pages calls, with the real
// library's signatures. Plain: there is no swap chain here, so Initialized is never raised.
using System;
using LibVLCSharp.Shared;
using Microsoft.UI.Xaml.Controls;

namespace LibVLCSharp.Platforms.Windows
{
    /// <summary>The WinUI control that shows a <see cref="Shared.MediaPlayer"/>'s video.</summary>
    public class VideoView : Control
    {
#pragma warning disable CS0067 // no swap chain here, so the view is never initialized
        public event EventHandler<InitializedEventArgs> Initialized;
#pragma warning restore CS0067

        public MediaPlayer MediaPlayer { get; set; }
    }

    /// <summary>Carried by <see cref="VideoView.Initialized"/>: the options that LibVLC needs for the view's swap chain.</summary>
    public class InitializedEventArgs : EventArgs
    {
        public InitializedEventArgs(string[] swapChainOptions) => SwapChainOptions = swapChainOptions;

        public string[] SwapChainOptions { get; }
    }
}
