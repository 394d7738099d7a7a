/*
 * A page hosted in a ContentDialog that moves through import steps by setting StepsView's selected
 * index from named buttons, and hides the dialog to close it or to start the import through
 * ShowJobsAsync.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml;
using static rallaLio.App;

namespace rallaLio.Views
{
    public sealed partial class DataImport : Page
    {

        /// <summary>
        /// Set once by the constructor; the close and import buttons hide it.
        /// </summary>
        readonly ContentDialog dialog;

        public DataImport(ContentDialog Instance)
        {
            this.InitializeComponent();

            dialog = Instance;
        }

        async void Buttons_Click(object Sender, RoutedEventArgs E)
        {
            // Any exception is swallowed here, including one from ShowJobsAsync, so none escapes
            // this async void handler.
            try
            {
                // Only buttons whose Name matches a case below act; any other name does nothing.
                if (Sender is Button button && button.Name is String str)
                {
                    switch (str)
                    {
                        case "BackButton":
                            StepsView.SelectedIndex = 0;
                            break;
                        case "NextButton":
                            StepsView.SelectedIndex = 1;
                            break;
                        case "ShowDetailsButton":
                            StepsView.SelectedIndex = 5;
                            break;
                        case "ShowSummaryButton":
                            StepsView.SelectedIndex = 6;
                            break;
                        case "ImportButton":
                        case "ImportNowButton":
                            // The dialog is hidden before the 198 ms delay and the call to
                            // ShowJobsAsync.
                            dialog.Hide();
                            await Task.Delay(198);
                            await ShowJobsAsync();
                            break;
                        case "CloseButton":
                            dialog.Hide();
                            break;
                    }
                }
            }
            catch { }
        }
    }
}
