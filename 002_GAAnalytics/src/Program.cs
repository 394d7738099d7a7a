internal class Module1
{
    static void Main()
    {
        var session = new GAAnalytics.Models.GoogleAnalitycsModel();

        var analytics = new GAAnalytics.Services.AnalyticsService("YOUR_MEASUREMENT_ID", "YOUR_API_SECRET");
        analytics.CreateSession(session);
        analytics.Session.StartSessionTrack();
    }
}
