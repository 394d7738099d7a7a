/*
 * Lists the titles of open windows as numbered entries and, when one is clicked, sends a
 * serialized message before asking the window manager to resize using that entry. Typing in the
 * search box and pressing refresh both rebuild the list from WindowManager.GetAllNameWindows().
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using rallaLio.Enums;
using rallaLio.Helpers;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Views;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Foundation.Collections;
using WinRT;

namespace rallaLio.Pages
{
    public sealed partial class WindowPageView : Page
    {
        /// <summary>
        /// The list is cleared and refilled in place rather than replaced, so anything holding this
        /// instance receives change notifications.
        /// </summary>
        ObservableCollection<WindowsModel> WindowList { get; set; } = new ObservableCollection<WindowsModel>();

        public WindowPageView()
        {
            this.InitializeComponent();
        }
        #region Opretaion Methods.
        private async void ItemList_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.ClickedItem as WindowsModel is WindowsModel model)
            {
                if (model == null)
                    return;
                // Any failure while serializing or sending is swallowed, so the resize below still
                // runs.
                try
                {
                    // When rs is null the null-conditional call skips the whole send, including
                    // serializing rs.to.
                    ApplicationService.rs?.SendMessage(Newtonsoft.Json.JsonConvert.SerializeObject(ApplicationService.rs.to));
                }
                catch (Exception ex)
                {
                }
                await ApplicationService.WindowManager.ReSizeApp(model);
			}
        }

        private void PasteButton_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        private void VideoPath_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
        {
            // The typed text is not used, so every keystroke reloads the full title list.
            if (WindowList == null)
            {
                WindowList = new ObservableCollection<WindowsModel>();
            }
            var windowNames = ApplicationService.WindowManager.GetAllNameWindows();
            WindowList.Clear();
            foreach (var item in windowNames)
            {
                // Index is taken from the count before adding, so it is 1-based: the third title
                // gets Index 3.
                WindowList.Add(new WindowsModel { Index = WindowList.Count + 1, Title = item});

            }
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            ReLoadWindow();
		}

        private void ReLoadWindow()
        {
            var windowNames = ApplicationService.WindowManager.GetAllNameWindows();
            WindowList.Clear();
            foreach (var item in windowNames)
            {
                WindowList.Add(new WindowsModel { Index = WindowList.Count + 1, Title = item });

            }
        }
	}
}
