/*
 * Hooks a page implements for being entered and left.
 */
namespace rallaLio.Interfaces
{
    internal interface uPageControl
    {
        void OnEnter();
        void OnLeave();
    }
}
