using System.Threading.Tasks;
using rallaLio.Enums;

namespace rallaLio.Core
{
    /// <summary>
    /// What a player page asks its window to open: another address of a service
    /// </summary>
    public interface ICommand
    {
        Task ExecuteAsync(string url, ServicesEnum service);
    }

    /// <summary>
    /// A page that plays one media item in a player window
    /// </summary>
    public interface IUCustomPage
    {
    }
}
