/*
 * Turns configured shortcut key strings into actions on the browser tabs and the window. The
 * constructor builds a lookup from each action's key string, fetched through ShortcutLogic, to a
 * handler. Callers test a string with IsShortcutValid and run it with InvokeAction, which passes
 * its argument on even though no handler reads it. The tab handlers use the WebView2 that
 * TabsPageView.Profile maps to the TabView's selected item and do nothing when there is no such
 * entry. The other handlers change the theme or hand off to a new MinimizeLogic.
 */
using Microsoft.UI.Xaml.Controls;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using rallaLio.Pages;
using rallaLio.Services;

namespace rallaLio.Logic
{
    public class ShortcutChecker
    {
        public string ShortcutScript { get; set; }

        private readonly TabView _tabview;
        /// <summary>
        /// Maps a key string from the shortcut configuration to its handler; InitializeShortcut
        /// replaces this empty instance during construction.
        /// </summary>
        private Dictionary<string, Action<object>> _invokes = new Dictionary<string, Action<object>>();
        /// <summary>
        /// User agent captured by ReloadWithDevTools before it starts reloading, and compared
        /// against on each pass.
        /// </summary>
        private string _userAgent;
        public ShortcutChecker(TabView tabView)
        {
            _tabview = tabView;

            InitializeShortcut();
        }
        private void InitializeShortcut()
        {
            var shortcuts = new ShortcutLogic();

            // Each key is found in two lookups: the entry named by the action id gives a Name, and
            // the entry under that Name gives the Keys. The collection initializer calls Add, so
            // two actions configured with the same key string throw ArgumentException here and
            // construction fails.
            _invokes = new Dictionary<string, Action<object>>
            {
                {
                    shortcuts.ShortcutKeys(shortcuts.ShortcutName("toggleDevTools")), 
                    args => ReloadWithDevTools()
                },
                {
                    shortcuts.ShortcutKeys(shortcuts.ShortcutName("Switch_DarkMode_dorvaTor")), 
                    args => SetDarkMode()
                },
                {
                    shortcuts.ShortcutKeys(shortcuts.ShortcutName("Switch_LightMode_dorvaTor")), 
                    args => SetLightMode()
                },
                {
                    shortcuts.ShortcutKeys(shortcuts.ShortcutName("deleteCookie_and_Data_dorvaTor")), 
                    args => DeleteCookiesAndLocalStorage()
                },
                {
                    shortcuts.ShortcutKeys(shortcuts.ShortcutName("CloseAll_dorvaTor")), 
                    args => CloseAll()
                },
                {
                    shortcuts.ShortcutKeys(shortcuts.ShortcutName("Minimize_dorvaTor")),
                    args => MinimizeWindow()
                }
            };
        }

        public bool IsShortcutValid(string script)
        {
            // Exact, case-sensitive match, since the dictionary uses the default string comparer.
            return _invokes.ContainsKey(script);
        }

        public void InvokeAction(string script, object args)
        {
            // Unknown key strings are ignored without error; args reaches the handler, but every
            // registered handler discards it.
            if (_invokes.TryGetValue(script, out var action))
            {
                action(args);
            }
        }

        /// <summary>
        /// Being async void, it returns to the caller at the first await, so the WebView2 is torn
        /// down about 200 ms later and the caller cannot catch exceptions from that part. Only tabs
        /// whose Content is a WebView2 are touched.
        /// </summary>
        public static async void CloseTabWebView(TabViewItem tabItem)
        {
            await Task.Delay(200);

            if (tabItem.Content is Microsoft.UI.Xaml.Controls.WebView2 webview)
            {
                // Stops any navigation in progress and clears Source before Close is called.
                webview.CoreWebView2.Stop();
                webview.Source = null;
                webview.Close();
            }
        }

        private async void SetDarkMode()
        {
            SettingPageView.ChangeTheme(Microsoft.UI.Xaml.ElementTheme.Dark);
        }

        private async void SetLightMode()
        {
            SettingPageView.ChangeTheme(Microsoft.UI.Xaml.ElementTheme.Light);
        }

        private async void ReloadWithDevTools()
        {
            if (TabsPageView.Profile.TryGetValue(_tabview.SelectedItem, out var value))
            {
                if (value is Microsoft.UI.Xaml.Controls.WebView2 webview && webview != null)
                {
                    // Captured once, before any reload, as the value every pass compares against.
                    _userAgent = webview.CoreWebView2.Settings.UserAgent;

                    // Each pass reads the current user agent, reloads, waits for the core, and
                    // opens DevTools once the captured value equals the one read at the start of
                    // that pass. No await separates the first read from the capture, so the first
                    // pass normally matches and returns after a single reload.
                    while (true)
                    {
                        var userAgent = webview.CoreWebView2.Settings.UserAgent;

                        webview.Reload();

                        await webview.EnsureCoreWebView2Async();

                        if(_userAgent == userAgent)
                        {
                            webview.CoreWebView2.OpenDevToolsWindow();
                            return;
                        }
                    }
                }
            }
        }

        private async void DeleteCookiesAndLocalStorage()
        {
            if (TabsPageView.Profile.TryGetValue(_tabview.SelectedItem, out var value))
            {
                if (value is Microsoft.UI.Xaml.Controls.WebView2 webview && webview != null)
                {
                    // Makes sure CoreWebView2 exists before its CookieManager and script calls are
                    // used.
                    await webview.EnsureCoreWebView2Async();

                    // Clears the whole cookie store of this WebView2 in one call; the scripts that
                    // follow only reach the page that is currently loaded.
                    webview.CoreWebView2.CookieManager.DeleteAllCookies();

                    await webview.CoreWebView2.ExecuteScriptAsync("localStorage.clear();");
                    // Both scripts rewrite each name visible in document.cookie with an empty
                    // value and a 1970 expiry at path /, so HttpOnly cookies and cookies set on
                    // other paths are not reached by them.
                    await webview.CoreWebView2.ExecuteScriptAsync("document.cookie.split(';').forEach(c => document.cookie = c.trim().split('=')[0] + '=;expires=Thu, 01 Jan 1970 00:00:00 UTC;path=/');");
                    await webview.CoreWebView2.ExecuteScriptAsync("var cookies = document.cookie.split(';'); for (var i = 0; i < cookies.length; i++) { var cookie = cookies[i]; var eqPos = cookie.indexOf('='); var name = eqPos > -1 ? cookie.substr(0, eqPos) : cookie; document.cookie = name + '=;expires=Thu, 01 Jan 1970 00:00:00 UTC;path=/'; }");

                    // Reloads so the page starts again without the cleared data.
                    webview.Reload();
                }
            }
        }

        private void CloseAll()
        {
            var minimizeLogic = new MinimizeLogic();
            minimizeLogic.CloseAll();
        }
        private void MinimizeWindow()
        {
            var minimizeLogic = new MinimizeLogic();
            minimizeLogic.MinimizeWindow();
        }
    }
}
