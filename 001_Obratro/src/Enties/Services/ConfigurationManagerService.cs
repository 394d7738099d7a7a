/*
 * Stores a settings object of any type as JSON in TwitchConfig.json, kept either in a directory
 * the caller names or in a folder under the user's AppData named after the app. Loading returns a
 * new default instance when the file is missing, cannot be read, or holds JSON that becomes null.
 * Saving creates the folder first. Both methods log errors instead of throwing them.
 */
using System.Threading.Tasks;
using Enties.Helpers;
using Newtonsoft.Json;
using System;
using System.IO;
using Windows.ApplicationModel;

namespace Enties.Services
{
    internal class ConfigurationManagerService
    {
        readonly string configFileName = "TwitchConfig.json";
        
        /// <summary>
        /// The path is rebuilt each time it is read.
        /// </summary>
        private string AppDataFolderPath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            AppInfo.Current.DisplayInfo.DisplayName
        );

        public async Task<T> LoadConfigurationAsync<T>(string configDir) where T : new()
        {

            try
            {
                string configFilePath = GetConfigFilePath(configDir);
                if (!File.Exists(configFilePath))
                    return new T();

                string json = await File.ReadAllTextAsync(configFilePath);
                // JSON text "null" deserializes to null, so the fallback keeps the result
                // non-null.
                return JsonConvert.DeserializeObject<T>(json) ?? new T();
            }
            catch (Exception ex)
            {
                LogService.Write("Error reading configuration file: " + ex.Reduce());
            }

            // Reached only after an exception has been caught and logged.
            return new T();

        }

        public async Task SaveAsync<T>(string configDir, T value)
        {

            try
            {
                string configFilePath = GetConfigFilePath(configDir);
                string configDirectory = Path.GetDirectoryName(configFilePath);

                if (!Directory.Exists(configDirectory))
                {
                    Directory.CreateDirectory(configDirectory);
                }
                

                string json = JsonConvert.SerializeObject(value);
                await File.WriteAllTextAsync(configFilePath, json);

            }
            catch (Exception ex)
            {
                LogService.Write("Error writing to configuration file: " + ex.Reduce());
            }
        }

        private string GetConfigFilePath(string configDir)
        {
            // A null or empty configDir gives <AppData>\<DisplayName>\TwitchConfig.json.
            string directory = string.IsNullOrEmpty(configDir) ? AppDataFolderPath : configDir;
            return Path.Combine(directory, configFileName);
        }
    }
}
