using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using rallaLio.Models;

namespace rallaLio.Services
{
    public static partial class JsonService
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
    }
}
