using System.Collections.Generic;
using System.Linq;
using rallaLio.ViewModels;

namespace rallaLio.Providers
{
    /// <summary>
    /// The names of the radio directory's countries and genres, from the filters the radio page loaded
    /// </summary>
    public static class RadiosProvider
    {
        public static List<string> Countries => RadioPageViewModel.FilterCountry_Cache?.Select(filter => filter.Name).ToList();

        public static List<string> Genres => RadioPageViewModel.FilterGenre_Cache?.Select(filter => filter.Name).ToList();
    }
}
