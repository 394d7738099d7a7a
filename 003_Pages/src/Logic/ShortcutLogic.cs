/*
 * Reads shortcut and extension-button settings from the configuration JsonService loads, calling
 * LoadShortcutConfiguration again on every lookup so each value reflects what is stored at call
 * time. Every method indexes that configuration by a script name. GetShortcutKeyString also
 * derives the name from a URI and writes back a usage count.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Newtonsoft.Json;
using System;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Pages;
using rallaLio.Services;
using Windows.UI.ViewManagement;

namespace rallaLio.Logic
{
    public class ShortcutLogic
    {
        /// <summary>
        /// ShortcutChecker passes the Name of another entry here, so this returns the key string of
        /// the entry stored under that Name.
        /// </summary>
        public string ShortcutKeys(string scriptname)
        {
            return JsonService.LoadShortcutConfiguration()[scriptname].Keys;
        }

        public string ShortcutName(string scriptname)
        {
            return JsonService.LoadShortcutConfiguration()[scriptname].Name;
        }

        public static string GetShortcutKeyString(Uri uri)
        {
            string scriptname;

            if (uri.Scheme.Equals("dorvaTorGo", StringComparison.OrdinalIgnoreCase))
            {
                scriptname = uri.Host;
            }
            else
            {
                // Otherwise the path segments after the leading slash are joined and all slashes
                // removed: /a/b/ has segments /, a/ and b/, giving ab, while a bare / gives an
                // empty name.
                scriptname = string.Join("", uri.Segments[1..]).Replace("/", "");
            }

            var obj = JsonService.LoadShortcutConfiguration()[scriptname];

            // Counts each use. The changed entry is saved under config as
            // shortcut/{scriptname}.json before its keys are returned.
            obj.Times++;

            JsonService.SaveToJson(obj, "config", $"shortcut/{scriptname}.json");

            return obj.Keys;
        }

        public ExtensionModel GetExtensionButton(string scriptname)
        {
            return JsonService.LoadShortcutConfiguration()[scriptname];
        }

        public SchemeEnum GetScheme(string scriptname)
        {
            return JsonService.LoadShortcutConfiguration()[scriptname].Schema;
        }

        public string CloseTab(string scriptname)
        {
            return GetExtensionButton(scriptname).CloseTab;
        }

        public string TransparencyValue(string scriptname)
        {
            return GetExtensionButton(scriptname).Transparency;
        }

        public string CreateWindow(string scriptname)
        {
            return GetExtensionButton(scriptname).CreateWindow;
        }

        public string FullScreen(string scriptname)
        {
            return GetExtensionButton(scriptname).FullScreen;
        }

        public string ReloadWebsite(string scriptname)
        {
            return GetExtensionButton(scriptname).Reload;
        }
    }
}
