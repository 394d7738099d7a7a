/*
 * Declares P/Invoke bindings to the Desktop Window Manager thumbnail functions in dwmapi.dll and
 * the structs they marshal. A caller registers a thumbnail that mirrors a source window into a
 * destination window and gets back a handle. It can query the source size with that handle, set
 * placement, opacity and visibility through UpdateThumbnailProperties, and release it with
 * UnregisterThumbnail. Each method returns the native HRESULT as an int without checking it.
 */
using Microsoft.UI.Xaml;
using System.Runtime.InteropServices;

namespace rallaLio.Interops;
#pragma warning disable CS0169

internal sealed class DwmapiHelper
{
    #region Fields

    private const string Dwmapi = "dwmapi.dll";
    #endregion

    #region Methods

    [DllImport(Dwmapi, EntryPoint = "DwmRegisterThumbnail")]
    public static extern int RegisterThumbnail(nint destination, nint source, out nint thumbnail);

    [DllImport(Dwmapi, EntryPoint = "DwmUnregisterThumbnail")]
    public static extern int UnregisterThumbnail(nint thumbnail);

    [DllImport(Dwmapi, EntryPoint = "DwmQueryThumbnailSourceSize")]
    public static extern int QueryThumbnailSourceSize(nint thumbnail, out Size source);

    [DllImport(Dwmapi, EntryPoint = "DwmUpdateThumbnailProperties")]
    public static extern int UpdateThumbnailProperties(nint thumbnail, ref ThumbnailProperties properties);

    #endregion

    #region Nested types

    /// <summary>
    /// Holds the four edges rather than an origin and a size, matching the native RECT layout.
    /// </summary>
    public struct Rect
    {
        #region Constructors

        internal Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        #endregion

        #region Properties

        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>
        /// Derived from the edges, e.g. Left 10 and Right 110 give Width 100.
        /// </summary>
        public readonly int Width => Right - Left; //Использую свойство, так как поля будет неудобно вызывать
        public readonly int Height => Bottom - Top;

        #endregion
    }

    public struct ThumbnailProperties
    {
        public int Flags;
        public Rect Destination;
        public Rect Source;
        public byte Opacity;
        public bool Visible;
        public bool SourceClientAreaOnly;
    }

    public struct Size
    {
        public int X;
        public int Y;
    }
    #endregion
}
