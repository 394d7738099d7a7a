// Stand-in for the namespace LibVLCSharp.Shared of the NuGet package LibVLCSharp 3.8.5, used off Windows only.
// It has only the members that 003_Pages calls, with the real library's signatures. It is plain: a media
// engine is a device that is not here, so nothing plays; values that the code sets are kept, Play() says false.
using System;

namespace LibVLCSharp.Shared
{
    /// <summary>The LibVLC instance.</summary>
    public class LibVLC : IDisposable
    {
        public LibVLC(bool enableDebugLogs, params string[] options) { }

        public void Dispose() { }
    }

    /// <summary>A media player; here it never plays, so it raises no event.</summary>
    public class MediaPlayer : IDisposable
    {
        public MediaPlayer(LibVLC libVLC) { }

#pragma warning disable CS0067 // no playback here, so the events are never raised
        public event EventHandler<MediaPlayerMediaChangedEventArgs> MediaChanged;
        public event EventHandler<MediaPlayerTimeChangedEventArgs> TimeChanged;
        public event EventHandler<EventArgs> Playing;
        public event EventHandler<EventArgs> Paused;
        public event EventHandler<EventArgs> EndReached;
#pragma warning restore CS0067

        public Media Media { get; set; }

        public bool IsPlaying => false;

        /// <summary>Position in milliseconds.</summary>
        public long Time { get; set; }

        public bool EnableHardwareDecoding { get; set; }

        /// <summary>True when playback started: never here.</summary>
        public bool Play() => false;

        /// <summary>Sets the media and plays it: never here.</summary>
        public bool Play(Media media) { Media = media; return false; }

        /// <summary>Length of the media in milliseconds, -1 when there is none.</summary>
        public long Length => -1;

        /// <summary>Volume in percent.</summary>
        public int Volume { get; set; } = 100;

        public void Pause() { }

        public void SetPause(bool pause) { }

        public void Stop() { }

        /// <summary>0 when the rate was set, -1 when not: here there is no playback to set it on.</summary>
        public int SetRate(float rate) => -1;

        public void Dispose() { }
    }

    /// <summary>A media; its length is not known here.</summary>
    public class Media : IDisposable
    {
        public Media(LibVLC libVLC, Uri uri, params string[] options) { }

        /// <summary>Duration in milliseconds, -1 when unknown.</summary>
        public long Duration => -1;

        public void Dispose() { }
    }

    /// <summary>Carried by <see cref="MediaPlayer.MediaChanged"/>.</summary>
    public class MediaPlayerMediaChangedEventArgs : EventArgs { }

    /// <summary>Carried by <see cref="MediaPlayer.TimeChanged"/>.</summary>
    public class MediaPlayerTimeChangedEventArgs : EventArgs
    {
        /// <summary>Position in milliseconds.</summary>
        public readonly long Time;
    }
}
