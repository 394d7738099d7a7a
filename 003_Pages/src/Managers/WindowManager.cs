using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using rallaLio.Models;
using Windows.Foundation;
using Windows.Graphics;

namespace rallaLio.Managers
{
    /// <summary>
    /// The open windows of the desktop: their titles, and the app resized onto one of them
    /// </summary>
    public class WindowManager
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRect(IntPtr hWnd, out WindowExt.RECT rect);

        public List<string> GetAllNameWindows()
        {
            return Process.GetProcesses().Select(process => process.MainWindowTitle).Where(title => !string.IsNullOrEmpty(title)).ToList();
        }

        /// <summary>
        /// Gives the app the place and size of the window with the model's title
        /// </summary>
        public Task ReSizeApp(WindowsModel model)
        {
            Process process = Process.GetProcesses().FirstOrDefault(p => !string.IsNullOrEmpty(p.MainWindowTitle) && p.MainWindowTitle == model.Title);
            if (process == null || !GetWindowRect(process.MainWindowHandle, out WindowExt.RECT rect))
                return Task.CompletedTask;

            var window = new WindowExt(App.MainWindow);
            window.SetWindowSize(new SizeInt32(rect.Right - rect.Left, rect.Bottom - rect.Top));
            window.SetWindowPosition(new Point(rect.Left, rect.Top));
            return Task.CompletedTask;
        }
    }
}
