namespace rallaLio.Services
{
    /// <summary>
    /// Reads and writes the app's json files (configuration, shortcuts, playlists).
    /// Its members stand in the partial files beside this one, by the part of the app that uses them.
    /// </summary>
    public static partial class JsonService
    {
    }
}
