/*
 * Names the analytics event kinds as lowercase identifiers with underscores.
 */
namespace GAAnalytics.Enums
{
    public enum EventType
    {
        session_start,
        page_view,
        share
    }
}
