/// <summary>
/// Builds an empty model, creates an analytics session from it, then awaits its session-start
/// event.
/// </summary>
internal class Program
{
    static async System.Threading.Tasks.Task Main()
    {
        var session = new GAAnalytics.Models.GoogleAnalitycsModel();

        var analytics = new GAAnalytics.Services.AnalyticsService("YOUR_MEASUREMENT_ID", "YOUR_API_SECRET");
        analytics.CreateSession(session);
        await analytics.Session.StartSessionTrack();
    }
}
