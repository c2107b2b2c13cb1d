/*
 * Lists system host states; an unset value defaults to New.
 */
namespace BELROREN.Crawler.Library.Core
{
    public enum SystemHostState
    {
        New,
        Disabled,
        Ready,
        NoWatchPoints,
        Analyzing,
    }
}
