/*
 * Saves objects as JSON files and loads them back, all in one folder under the user's local
 * application data, through one shared instance.
 */
using Newtonsoft.Json;

namespace Authenticate.Helpers
{
    /// <summary>
    /// Reads and writes the json files of the accounts, in the user's local application data
    /// </summary>
    public class JsonFileHelper
    {
        public static JsonFileHelper Instance { get; } = new JsonFileHelper();

        public string FolderPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Obratro");

        public async Task<T> ReadDataFromJsonAsync<T>(string fileName)
        {
            string path = Path.Combine(FolderPath, fileName);
            // A missing file gives default(T), which is null for reference types, so callers must
            // handle null.
            if (!File.Exists(path))
                return default;

            return JsonConvert.DeserializeObject<T>(await File.ReadAllTextAsync(path).ConfigureAwait(false));
        }

        public async Task WriteDataToJsonAsync<T>(string fileName, T data)
        {
            // Creates the folder first, because WriteAllTextAsync fails when the directory is
            // missing. It does nothing when the folder already exists.
            Directory.CreateDirectory(FolderPath);
            await File.WriteAllTextAsync(Path.Combine(FolderPath, fileName), JsonConvert.SerializeObject(data)).ConfigureAwait(false);
        }
    }
}
