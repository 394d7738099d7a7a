/*
 * Keyboard utilities for the window. The static class reads the current modifier state to build
 * shortcut names and copies text to the clipboard. ShortcutsHelper installs a global low-level
 * keyboard hook and reports F5, F9, F11 and Escape presses made while the given window is in the
 * foreground. Those keys are swallowed and passed by name to ShortcutTriggered subscribers, while
 * other keys go on to the next hook. InstallKeyboardHook must run before events arrive, and
 * UninstallKeyboardHook releases the handle.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.UI.Input;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Input;

namespace rallaLio.Utils
{
    public static class ShortcutsUtil
    {
        public static bool IsKeyDown(VirtualKey key)
        {
            CoreVirtualKeyStates keyState = InputKeyboardSource.GetKeyStateForCurrentThread(key);
            // Down is a flag bit; masking ignores other bits such as Locked, so a toggled key
            // counts only while held.
            return (keyState & CoreVirtualKeyStates.Down) == CoreVirtualKeyStates.Down;
        }

        /// <summary>
        /// The key with the modifiers held, as the shortcuts name them (Ctrl+Shift+D)
        /// </summary>
        public static string KeyString(VirtualKey key)
        {
            string keys = key.ToString();
            // Each prefix is prepended, so the result reverses the check order: with all three
            // held, Alt, then Shift, then Ctrl gives Ctrl+Shift+Alt+key.
            if (IsKeyDown(VirtualKey.Menu)) keys = "Alt+" + keys;
            if (IsKeyDown(VirtualKey.Shift)) keys = "Shift+" + keys;
            if (IsKeyDown(VirtualKey.Control)) keys = "Ctrl+" + keys;
            return keys;
        }

        public static void CopyTitleToClipboard(string title)
        {
            Windows.ApplicationModel.DataTransfer.DataPackage dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
            dataPackage.SetText(title);
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
        }
    }

    public class ShortcutsHelper
    {
        private static class NativeMethods
        {
            [DllImport("user32.dll")]
            public static extern IntPtr GetForegroundWindow();
        }

        private delegate IntPtr KeyboardHookProc(int code, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable and is not
        /// garbage-collected while the hook is installed.
        /// </summary>
        private KeyboardHookProc _hookProc;

        private IntPtr _hookHandle = IntPtr.Zero;

        private IntPtr _windowHandle;

        private Action<string> _callback;

        public event Action<string> ShortcutTriggered
        {
            add
            {
                // Subscribers are merged into the single multicast _callback that _isValidKeyEvent
                // invokes.
                _callback = (Action<string>)Delegate.Combine(_callback, value);
            }
            remove
            {
                _callback = (Action<string>)Delegate.Remove(_callback, value);
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, KeyboardHookProc callback, IntPtr hInstance, uint threadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr ptr);

        public ShortcutsHelper(IntPtr hwnd)
        {
            _windowHandle = hwnd;
        }

        public void InstallKeyboardHook()
        {
            _hookProc = KeyboardHookCallback;
            // 13 is the low-level keyboard hook id. It is installed for all threads with no module
            // handle, and the returned handle is needed for forwarding and unhooking.
            _hookHandle = SetWindowsHookEx(13, _hookProc, IntPtr.Zero, 0u);
        }

        public void UninstallKeyboardHook()
        {
            UnhookWindowsHookEx(_hookHandle);
        }

        private IntPtr KeyboardHookCallback(int code, IntPtr wParam, IntPtr lParam)
        {
            // 256 is WM_KEYDOWN, so key-up and system-key messages pass through. A negative code
            // must be forwarded untouched.
            if (code >= 0 && wParam == (IntPtr)256 && NativeMethods.GetForegroundWindow() == _windowHandle)
            {
                // The first field of the hook data structure is the virtual-key code.
                int vkCode = Marshal.ReadInt32(lParam);
                if (_isValidKeyEvent(_consumeKeyEvent(vkCode)))
                {
                    // A nonzero return stops the key from reaching later hooks and the window.
                    return new IntPtr(1);
                }
            }

            return CallNextHookEx(_hookHandle, code, wParam, lParam);
        }

        /// <summary>
        /// Unlisted keys map to "", which _isValidKeyEvent rejects.
        /// </summary>
        private string _consumeKeyEvent(int vkCode)
        {
            VirtualKey key = (VirtualKey)vkCode;
            string result = "";
            switch (key)
            {
                case VirtualKey.F9:
                    result = "F9";
                    break;
                case VirtualKey.F5:
                    result = "F5";
                    break;
                case VirtualKey.F11:
                    result = "F11";
                    break;
                case VirtualKey.Escape:
                    result = "Esc";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Besides checking the name, this raises ShortcutTriggered. Returning true makes the hook
        /// swallow the key even when nobody is subscribed.
        /// </summary>
        private bool _isValidKeyEvent(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            if (_callback != null)
            {
                _callback(key);
            }

            return true;
        }
    }
}
