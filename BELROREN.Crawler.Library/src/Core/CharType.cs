/*
 * Lists character categories; an unset value defaults to Number, member 0.
 */
namespace BELROREN.Crawler.Library.Core
{
    public enum CharType
    {
        Number,
        Letter,
        Space,
        Symbol,
        Separator,
        Unknown
    }
}
