/*
 * Names each domain that tokens, accounts and paged sources are keyed by.
 */
namespace Authenticate.Enums
{
    public enum DomainType
    {
        YouTube,
        Twitch,
        Dailymotion,
        Google,
        Facebook,
        VIMEO,
        SearchItem
    }
}
