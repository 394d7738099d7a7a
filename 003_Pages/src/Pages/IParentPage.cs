using System.Threading.Tasks;
using rallaLio.Enums;

namespace rallaLio.Pages;

/// <summary>
/// The page that holds a web player page: it shows the player's address, state and favourites, and runs its searches
/// </summary>
public interface IParentPage
{
    void ChangeAddress(string address);

    void RefreshFavorites();

    Task SearchAsync(string query, ServicesEnum service);

    void OnPlaying();

    void OnPaused();
}
