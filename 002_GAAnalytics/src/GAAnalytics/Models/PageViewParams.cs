/*
 * Page view event parameters, whose property names serialize as JSON keys. Engagement time is held
 * as a string.
 */
namespace GAAnalytics.Models
{
    public class PageViewParams
    {
        public string page_title { get; set; }

        public string user_id { get; set; }

        public string engagement_time_msec { get; set; }

        public bool debug_mode { get; set; }
    }
}
