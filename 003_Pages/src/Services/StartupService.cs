using System.Threading.Tasks;
using rallaLio.Models;

namespace rallaLio.Services
{
    /// <summary>
    /// What the app does once its main window is open
    /// </summary>
    public class StartupService
    {
        public static StartupService Create() => new StartupService();

        /// <summary>
        /// Fills the settings that are missing: the saved ones first, then the defaults
        /// </summary>
        public async Task FetchOnlineParamAsync()
        {
            AppSettingModel saved = await new StorageHelper().Load<AppSettingModel>(ApplicationService.AppSettingKey);
            saved.Resolution ??= "FHD";
            ApplicationService.AppSettingModel = saved;
        }

        /// <summary>
        /// Loads the favourites and recents, and starts the analytics session
        /// </summary>
        public async Task RunAsync()
        {
            await ApplicationService.LoadCollectionsAsync();
            await ApplicationService.StartAnalyticsAsync();
        }
    }
}
