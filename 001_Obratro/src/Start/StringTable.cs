namespace Start
{
    /// <summary>
    /// The program's string table: Twitch Helix endpoints, relative to HttpClientWrapper's Twitch base address
    /// </summary>
    public static class StringTable
    {
        /// <summary>
        /// Unknown ids return an empty string rather than throwing, so callers get an empty format
        /// string.
        /// </summary>
        public static string Get(int id)
        {
            switch (id)
            {
                case 16871: return "channels/followed?user_id={0}&first={1}&after={2}";
                case 16809: return "users?id={0}";
                case 16806: return "users?login={0}";
                case 16982: return "streams?user_id={0}";
                case 16962: return "users";
                case 17016: return "streams?user_login={0}";
                case 17007: return "channels/followers?broadcaster_id={0}";
                // This entry is an absolute channel page address, not relative to the Twitch base
                // address.
                case 16901: return "https://www.twitch.tv/{0}";
                default: return string.Empty;
            }
        }
    }
}
