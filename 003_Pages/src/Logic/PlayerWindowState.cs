namespace rallaLio.Enums
{
    /// <summary>
    /// How a video window is shown
    /// </summary>
    public enum PlayerWindowState
    {
        Normal,
        FullScreen,
        CompactOverlay
    }
}
