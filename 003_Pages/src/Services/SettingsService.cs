using rallaLio.Models;

namespace rallaLio.Services
{
    public static class SettingsService
    {
        /// <summary>
        /// Whether the settings are missing, or miss a value that must be fetched
        /// </summary>
        public static bool CheckNuLLValues(AppSettingModel settings)
        {
            return settings is null || string.IsNullOrEmpty(settings.Resolution);
        }
    }
}
