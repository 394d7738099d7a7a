using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace rallaLio.Pages;

/// <summary>
/// Keeps the icon of the site a downloaded file comes from, beside the file
/// </summary>
public class FavoritesManager
{
    /// <summary>
    /// One client is shared by all calls and instances.
    /// </summary>
    private static readonly HttpClient Client = new HttpClient();

    /// <summary>
    /// Reads /favicon.ico from the root of host over HTTPS. It creates directory if needed, then
    /// overwrites any earlier favicon.ico there. A failed download throws before anything is
    /// written.
    /// </summary>
    public async Task SaveSiteIconAsync(string directory, string host)
    {
        byte[] icon = await Client.GetByteArrayAsync($"https://{host}/favicon.ico");
        Directory.CreateDirectory(directory);
        await File.WriteAllBytesAsync(Path.Combine(directory, "favicon.ico"), icon);
    }
}
