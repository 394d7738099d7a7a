using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace rallaLio
{
    /// <summary>
    /// Lets the user pick the files that a service's streams or exports are kept in
    /// </summary>
    public partial class FilePickerHelper
    {
        private readonly Window _window;

        public FilePickerHelper(Window window)
        {
            _window = window;
        }

        public Task<IReadOnlyList<StorageFile>> PickNtsFilesAsync() => PickFilesAsync(".m3u");

        public Task<IReadOnlyList<StorageFile>> PickSomaFmFilesAsync() => PickFilesAsync(".pls");

        public Task<IReadOnlyList<StorageFile>> PickXiphFilesAsync() => PickFilesAsync(".xspf", ".m3u");

        /// <summary>
        /// The files picked, or null when none is
        /// </summary>
        private async Task<IReadOnlyList<StorageFile>> PickFilesAsync(params string[] fileTypes)
        {
            var picker = new FileOpenPicker();
            foreach (string fileType in fileTypes)
                picker.FileTypeFilter.Add(fileType);
            WinRT.Interop.InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(_window));

            IReadOnlyList<StorageFile> files = await picker.PickMultipleFilesAsync();
            return files.Count == 0 ? null : files;
        }
    }
}
