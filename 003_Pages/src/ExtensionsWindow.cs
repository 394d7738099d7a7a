/*
 * Stores the ExtensionModel passed to the constructor in a read-only field and exposes no other
 * members.
 */
using rallaLio;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using rallaLio.Models;

namespace WinUIEssentials
{
    public class ExtensionsWindow
    {
        private readonly ExtensionModel video;

        public ExtensionsWindow(ExtensionModel video)
        {
            this.video = video;

        }
    } // Close class
} // Close namespace
