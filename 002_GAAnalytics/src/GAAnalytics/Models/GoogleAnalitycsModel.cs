namespace GAAnalytics.Models
{
    /// <summary>
    /// The analytics identity of this user, kept between runs
    /// </summary>
    public class GoogleAnalitycsModel
    {
        public string ClientId { get; set; }

        public string SessionId { get; set; }

        public string GACookies { get; set; }

        public string User { get; set; }
    }
}
