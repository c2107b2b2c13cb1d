/*
 * Lists system watch point types; an unset value defaults to RssBlogPost.
 */
namespace BELROREN.Crawler.Library.Core
{
    public enum SystemWatchPointType
    {
        RssBlogPost,
        RssBlogComment,
        Unknown
    }
}
