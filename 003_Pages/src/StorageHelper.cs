/*
 * Stores values as JSON text files in a "rallaLio" folder under the user's local application data
 * and reads them back. Load and Save work for any type, while the favorites methods use one fixed
 * file name. Loaded favorites go either into the shared collection or to the current favorites
 * page. Every write waits on one static semaphore that all instances share.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Windows.Storage;
using rallaLio.Models;
using rallaLio.Pages;
using rallaLio.Services;

#nullable enable

public class StorageHelper
{
    /// <summary>
    /// LoadFavorites always reads this file; its fileName argument is used only when content is
    /// saved back.
    /// </summary>
    private readonly string favoritesFileName = "bpe_fav.txt";

    // one save at a time, so that a file is always written whole
    private static readonly SemaphoreSlim saving = new SemaphoreSlim(1, 1);

    public static string AppDataFolderPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "rallaLio");

    /// <summary>
    /// Returns a new T when the file is missing, when the JSON reads as null, or on any exception
    /// such as malformed text, so callers can't tell a missing file from a corrupt one.
    /// </summary>
    public async Task<T> Load<T>(String fileName) where T : new()
    {
        try
        {
            var filePath = GetPath(fileName);
            if (File.Exists(filePath))
            {
                var content = await File.ReadAllTextAsync(filePath, default);

                var value = JsonConvert.DeserializeObject<T>(content);

                if (value != null)
                {
                    return value;
                }
                else
                {
                    return new T();
                }
            }

            return new T();
        }
        catch (Exception e)
        {
            Debug.WriteLine("Can't load file:" + e.ToString());
            return new T();
        }
    }

    public async Task Save<T>(String fileName, T value)
    {
        try
        {
            var filePath = GetPath(fileName);
            var directory = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directory))
            {
                // Creating the folder first lets the first save succeed when nothing has been
                // stored yet.
                Directory.CreateDirectory(directory!);
            }

            // Serializing happens before the wait, so only the file write itself is serialized.
            string json = JsonConvert.SerializeObject(value);

            await saving.WaitAsync();
            try
            {
                await File.WriteAllTextAsync(filePath, json, default);
            }
            finally
            {
                saving.Release();
            }
        }
        catch (Exception e)
        {
            Debug.WriteLine("Can't save file:" + e.ToString());
        }
    }

    public async Task LoadFavorites<T>(String fileName)
    {
        try
        {
            var filePath = GetPath(favoritesFileName);
            if (File.Exists(filePath))
            {
                var content = await File.ReadAllTextAsync(filePath);

                var value = JsonConvert.DeserializeObject<T>(content);

                // Only an ObservableCollection of FavoriteModel takes this branch; any other
                // result goes to the else branch.
                if (value is ObservableCollection<FavoriteModel> favorites)
                {
                    ApplicationService.FavoriteCollection.Clear();

                    // Without a page instance the collection is replaced; otherwise the page's
                    // Config receives the favorites.
                    if (FavoritePageView.Current == null)
                    {
                        ApplicationService.FavoriteCollection = new ObservableCollection<FavoriteModel>(favorites);
                    }
                    else
                    {
                        FavoritePageView.Current.Config(favorites);
                    }
                }
                else
                {
                    await Save<T>(fileName, value!);
                }
            }
        }
        catch (Exception e)
        {
            Debug.WriteLine("Can't get file in Radio " + e.ToString());
        }
    }

    public async Task SaveFavorites<T>(T value)
    {
        try
        {
            // Save already logs its own failures, so this catch sees only exceptions that escape
            // it.
            await Save(favoritesFileName, value);
        }
        catch (Exception e)
        {
            Debug.WriteLine("Can't save favorites file:" + e.ToString());
        }
    }

    private string GetPath(string fileName)
    {
        // Because fileName may hold subfolders, Save creates the directory of the joined path.
        return AppDataFolderPath + "/" + fileName;
    }
}
