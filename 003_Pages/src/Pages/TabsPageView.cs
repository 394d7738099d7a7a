/*
 * Manages the tabs of a TabView held in CurrentTab, which the constructor, the add, close and
 * collection-change paths all share. AddPage with a link runs a one-time version check, builds a
 * CustomTabViewItem with page content, navigates audio-player content, records the address in
 * history, and then adds and selects the tab. Every change to the tab collection updates drag and
 * reorder permissions and saves the tabs. The close methods remove tabs, dispose any disposable
 * content and then force garbage collection.
 */
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;
using Windows.Foundation.Collections;
using rallaLio.Controls;
using rallaLio.Models;
using rallaLio.Extensions;
using uPlay_r;

namespace rallaLio.Pages
{
    public partial class TabsPageView
    {
        /// <summary>
        /// Built around the same TabView that the constructor receives.
        /// </summary>
        public readonly BrowserPageView Radio_Browser;
        private TabView _currentTab;

        public TabView CurrentTab { set { _currentTab = value; } get { return _currentTab; } }

        public TabsPageView(TabView tabView)
        {
            Radio_Browser = new BrowserPageView(tabView);

            CurrentTab = tabView;

            InitializeEvents();

            CurrentTab.IsAddTabButtonVisible = true;
        }

        /// <summary>
        /// The flag is set only after the check completes. If CheckVersion or a parse throws, the
        /// outer catch shows an error, the flag stays false, and the next AddPage tries again.
        /// </summary>
        private bool VersionHasChecked = false;

        public async Task AddPage(String i_sLink, bool AddLocal)
        {
            CustomTabViewItem sticker = null;

            try
            {
                if (VersionHasChecked is false)
                {
                    String lastVersion = RestApiHelper.CheckVersion();

                    Version v1 = Version.Parse(ReleaseInfo.ReleaseBuild);

                    // The notice is shown only when the fetched version parses and is lower than
                    // ReleaseBuild. For example, "1.2.0" against "1.3.0" makes CompareTo negative.
                    if (Version.TryParse(lastVersion, out Version v2) && v2.CompareTo(v1) < 0)
                    {
                        await InfoHelper.ShowWhatsNewAsync();
                    }

                    VersionHasChecked = true;
                }

                // A link that is not absolute returns before any tab is created, so nothing is
                // added.
                if (Uri.TryCreate(i_sLink, UriKind.Absolute, out Uri link) is false)
                {
                    return;
                }

                sticker = new CustomTabViewItem();

                // Local pages can be neither closed nor shown picture-in-picture.
                sticker.IsClosable = AddLocal == false;

                sticker.IsPictureInPictureEnabled = AddLocal == false;

                Stickerunit.SetIconSource(sticker, UrlUtilModel.GetIconSource(""));

                sticker.Content = CreatePage(sticker, AddLocal);

                if (sticker.Content is NuitkaAudioPlayerPageView music)
                {
                    await music.NavigateAsync(link.ToString());
                }

                // Errors while saving history are swallowed, so the tab is still added.
                try
                {
                    String kind = "";

                    String address = link.AbsoluteUri;

                    if (HistoryHelper.Current != null)
                    {
                        await HistoryHelper.Current.Store.AddAsync(kind, address);
                    }
                }
                catch (Exception)
                {

                }
            }
            catch (Exception)
            {
                await InfoHelper.ShowErrorAsync();
            }

            // Null here means the link was invalid or an exception occurred before the item
            // existed. An exception after that point still adds the tab, after the error is shown.
            if (sticker == null)
            {
                return;
            }

            CurrentTab.TabItems.Add(sticker);

            CurrentTab.SelectedItem = sticker;
        }

        /// <summary>
        /// Looks up a record keyed by a hash of the user ID and the text. It updates the title if
        /// the record exists and otherwise adds it with the first link. i_sText must form an
        /// absolute Uri, or the Uri constructor throws.
        /// </summary>
        public async Task AddPage(String i_sText, String source, String i_sFirstLink)
        {
            var reader = TableReader.Current;

            String hash = TSHashTableModel.GetHash(TableReader.UserID, i_sText);

            String title = source ?? i_sText;

            ServiceDatumModel service = await reader.GetData(new TSHashTableModel(hash, i_sText));

            if (service != null)
            {
                await TableReader.GetTable(new Uri(i_sText)).Update(null, title);
            }
            else
            {
                await TableReader.GetTable(new Uri(i_sText)).Add(i_sText, title, i_sFirstLink);
            }
        }

        private async void OnAddTabButtonClick(TabView sender, object p1)
        {
            await AddPage("about:blank", false);
        }

        private async void OnTabCollectionChanged(TabView sender, IVectorChangedEventArgs e)
        {
            // With a single tab, dragging and reordering are turned off.
            if (sender.TabItems.Count == 1)
            {
                sender.CanDragTabs = false;
                sender.CanReorderTabs = false;
            }
            else
            {
                sender.CanDragTabs = true;
                sender.CanReorderTabs = true;
            }

            // Every collection change saves the tabs 500 ms after it happens.
            await Task.Delay(500);

            await SQLHelper.SaveTabsAsync(SQLHelper.Default);
        }

        public async void CloseAllTabs()
        {
            if (CurrentTab is null)
            {
                return;
            }

            // Only content that implements IDisposable is disposed and detached; other content is
            // left in place.
            foreach (TabViewItem item in CurrentTab.TabItems)
            {
                if (item.Content is IDisposable disposable)
                {
                    disposable.Dispose();

                    item.Content = null;
                }
            }

            CurrentTab.TabItems.Clear();

            // With the field null, later CloseTab and CloseAllTabs calls return at once.
            CurrentTab = null;

            await Task.Delay(2500);

            // The second collect reclaims objects that were released by the finalizers.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        public async void CloseTab(TabViewItem item)
        {
            if (CurrentTab is null)
            {
                return;
            }

            CurrentTab.TabItems.Remove(item);

            // The tab leaves the view at once, but its content is disposed 2.5 seconds later.
            await Task.Delay(2500);

            if (item.Content is IDisposable disposable)
            {
                disposable.Dispose();
            }

            item.Content = null;
        }
    }
}
