/*
 * Enumeration of content languages, including an Unknown fallback value.
 */
namespace BELROREN.Crawler.Library
{
	public enum Language
	{
		Norwegian,
		English,
		German,
		Unknown
	}
}
