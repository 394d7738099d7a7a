namespace Libagana
{
    /// <summary>
    /// The user agents the app's web views send
    /// </summary>
    public static class ٲ
    {
        public static string Ȫ => rallaLio.Services.ApplicationService.UserAgentFireFox;
    }
}
