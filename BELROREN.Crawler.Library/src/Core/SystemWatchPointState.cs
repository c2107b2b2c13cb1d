/*
 * Lists system watch point states; an unset value defaults to New.
 */
namespace BELROREN.Crawler.Library.Core
{
    public enum SystemWatchPointState
    {
        New,
        Disabled,
        Ready,
        MissingRule,
        Rebuilding
    }
}
