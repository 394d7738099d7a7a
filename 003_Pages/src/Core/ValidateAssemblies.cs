/*
 * Declares a sequential-layout struct and a private P/Invoke binding to WinVerifyTrust in
 * wintrust.dll, which takes a window handle, an action GUID and that struct by reference.
 */
using System;
using System.Runtime.InteropServices;

namespace rallaLio.Core;

public class Validate
{
    [StructLayout(LayoutKind.Sequential)]
    public struct _dataWinTrust
    {
        public uint CbStruct;
        public nint PolicyCallbackData;
        public nint SIPCallbackData;
        public nint FileData;
    }

    [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust")]
    private static extern uint WinVerifyTrust(nint hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref _dataWinTrust pWinTrustData);
}
