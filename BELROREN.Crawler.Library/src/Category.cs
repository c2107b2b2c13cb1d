/*
 * Enumeration of categories; its values carry no behavior in this code.
 */
namespace BELROREN.Crawler.Library
{
	public enum Category
	{
		Expert,
		Unknown
	}
}
