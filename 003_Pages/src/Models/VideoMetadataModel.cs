namespace rallaLio.Models
{
    /// <summary>
    /// What the app knows of a media item to play: where it comes from, how to play it, and how to show it.
    /// Its members stand in the partial files beside this one, by the part of the app that uses them.
    /// </summary>
    public partial class VideoMetadataModel
    {
    }
}
