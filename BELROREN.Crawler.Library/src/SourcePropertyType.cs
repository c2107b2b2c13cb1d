/*
 * Declares an empty class with no members.
 */
namespace BELROREN.Crawler.Library
{
    public class SourcePropertyType
    {
    }
}
