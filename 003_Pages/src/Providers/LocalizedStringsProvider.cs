namespace rallaLio.Providers
{
    /// <summary>
    /// The radio page's texts; its commands are told apart by them
    /// </summary>
    public static class LocalizedStringsProvider
    {
        public const string RadiosTitle = "Radios";
        public const string Search = "Search a station";
        public const string CommandBarCountries = "Countries";
        public const string CommandBarGenres = "Genres";
        public const string CommandBarListen = "Listen";
        public const string CommandBarSearch = "Search the web";
        public const string CommandBarDiscover = "Open the homepage";
        public const string SearchUrl = "https://www.google.com/search?q=";
    }
}
