namespace rallaLio.Pages
{
    /// <summary>
    /// A service's page whose session the main page clears when the service is switched off or the page unpinned
    /// </summary>
    public interface ProviderType
    {
        /// <summary>
        /// What keepSession spares is left to each page; the interface only passes it through.
        /// </summary>
        void ClearSession(bool keepSession);
    }
}
