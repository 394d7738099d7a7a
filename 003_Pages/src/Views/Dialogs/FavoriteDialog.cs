/*
 * Opens a favourite editor in its own window and waits for the outcome, returned as a pair of
 * dialog result and favourite. ShowAsync hands a fresh TaskCompletionSource to FavoriteWindow,
 * activates it and awaits it. The window completes that task on save or cancel. If the window is
 * closed, the task is cancelled and the caller gets None with a null favourite.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using rallaLio.Models;

namespace rallaLio.Views.Dialogs
{
    public class FavoriteDialog
    {
        public static bool IsOpen;

        private readonly FavoriteModel _favorite;
        private readonly string _path;

        public FavoriteDialog(FavoriteModel favorite, string path)
        {
            _favorite = favorite;
            _path = path;
        }

        public async Task<KeyValuePair<ContentDialogResult, FavoriteModel>> ShowAsync()
        {
            TaskCompletionSource<object> completion = new TaskCompletionSource<object>();
            FavoriteWindow window = new FavoriteWindow(completion, _favorite, _path);
            try
            {
                window.Activate();
                // The task is typed as object, so the pair that the window stores through
                // SetResult has to be cast back.
                return (KeyValuePair<ContentDialogResult, FavoriteModel>)await completion.Task;
            }
            catch (TaskCanceledException)
            {
                return new KeyValuePair<ContentDialogResult, FavoriteModel>(ContentDialogResult.None, null);
            }
            finally
            {
                // SetCanceled throws on a task that already finished, so it only runs when
                // ShowAsync is left before the window reported anything.
                if (!completion.Task.IsCompleted)
                {
                    completion.SetCanceled();
                }

                window.Close();
            }
        }
    }
}
