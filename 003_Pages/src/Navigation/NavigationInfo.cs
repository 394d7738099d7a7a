using System.Threading.Tasks;
using rallaLio.Models;
using rallaLio.ViewModels;

namespace rallaLio.Navigation
{
    /// <summary>
    /// Where a page navigates: the source a web player shows, the radio directory's filters, and the stream of a station
    /// </summary>
    public class NavigationInfo
    {
        private readonly RadioPageViewModel _viewModel = new RadioPageViewModel();

        public string SOURCE { get; set; }

        public Task InitializeAsync() => _viewModel.LoadFilterCache();

        public string GetMedia(RadioModel model) => model.Url;
    }
}
