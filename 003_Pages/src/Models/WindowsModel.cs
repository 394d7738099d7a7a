using System;

namespace rallaLio.Models
{
    /// <summary>
    /// An open window of the desktop, as the windows page lists it
    /// </summary>
    public class WindowsModel
    {
        public int Index { get; set; }

        public string Title { get; set; }

        public IntPtr Handle { get; set; }

        public string ID => Handle.ToString();
    }
}
