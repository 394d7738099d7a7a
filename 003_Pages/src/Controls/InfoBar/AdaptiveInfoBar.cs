namespace rallaLio.Controls.InfoBar
{
    /// <summary>
    /// The resource keys of the main page's info bar messages
    /// </summary>
    public static class AdaptiveInfoBar
    {
        public const string ApplicationReady = nameof(ApplicationReady);
        public const string FileLocationUnavailable = nameof(FileLocationUnavailable);
        public const string ApplicationNotIntegrated = nameof(ApplicationNotIntegrated);
        public const string Resume = nameof(Resume);
    }
}
