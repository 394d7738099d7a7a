using System;
using System.Threading.Tasks;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;

namespace rallaLio.Extensions
{
    /// <summary>
    /// The pages opened in the tabs go to the history (the recents the history page shows)
    /// </summary>
    public class HistoryHelper
    {
        public static HistoryHelper Current { get; } = new HistoryHelper();

        public HistoryStore Store { get; } = new HistoryStore();
    }

    public class HistoryStore
    {
        public Task AddAsync(String kind, String address)
        {
            ApplicationService.Recents?.Insert(0, new FavoriteModel { Title = address, URL = address, ServiceType = ServicesEnum.WEB, Date = DateTime.Now });

            return Task.CompletedTask;
        }
    }
}
