using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using rallaLio.Models;

namespace rallaLio.Services
{
    /// <summary>
    /// Reads and writes the app's json files (configuration, shortcuts, playlists)
    /// </summary>
    public static class JsonService
    {
        private static string PlayerJsonPath(string fileName)
            => Path.Combine(StorageHelper.AppDataFolderPath, "config", fileName);

        /// <summary>
        /// The players' settings (volume, transparency), from config/config.json; the defaults when it is not there
        /// </summary>
        public static JObject loadconfigjson()
        {
            string path = PlayerJsonPath("config.json");
            return JObject.Parse(File.Exists(path) ? File.ReadAllText(path) : "{ \"Volume\": 100, \"Transparency\": { \"Normal\": { \"Value\": 100 } } }");
        }

        /// <summary>
        /// The saved items and the locked groups, from config/playlist.json; empty when it is not there
        /// </summary>
        public static PlaylistModel LoadPlaylistModel()
        {
            string path = PlayerJsonPath("playlist.json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<PlaylistModel>(File.ReadAllText(path)) : new PlaylistModel();
        }

        // The shortcuts stand in config/shortcut/{script}.json of the app's folder (StorageHelper's)
        /// <summary>
        /// The shortcuts by their script's name; the first time, the defaults shipped beside the app are written
        /// </summary>
        public static Dictionary<string, ExtensionModel> LoadShortcutConfiguration()
        {
            string folder = Path.Combine(StorageHelper.AppDataFolderPath, "config", "shortcut");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
                foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "config", "shortcut"), "*.json"))
                {
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                }
            }

            var shortcuts = new Dictionary<string, ExtensionModel>(StringComparer.OrdinalIgnoreCase);
            foreach (string file in Directory.GetFiles(folder, "*.json"))
            {
                shortcuts[Path.GetFileNameWithoutExtension(file)] = JsonConvert.DeserializeObject<ExtensionModel>(File.ReadAllText(file));
            }
            return shortcuts;
        }

        /// <summary>
        /// Writes the object as json to {folder}/{fileName} in the app's folder
        /// </summary>
        public static void SaveToJson(object obj, string folder, string fileName)
        {
            string path = Path.Combine(StorageHelper.AppDataFolderPath, folder, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(obj, Formatting.Indented));
        }
    }
}
