using System;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;

namespace rallaLio.Helpers
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Runs the action that updates elements of type T on the UI thread
        /// </summary>
        public static void RunOnUI<T>(Action action) where T : FrameworkElement
        {
            DispatcherQueue queue = App.MainWindow?.DispatcherQueue;
            if (queue is null || queue.HasThreadAccess)
                action();
            else
                queue.TryEnqueue(() => action());
        }
    }
}
