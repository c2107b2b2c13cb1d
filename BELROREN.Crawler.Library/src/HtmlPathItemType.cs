/*
 * Enumeration of the kinds of items in an HTML path.
 */
namespace BELROREN.Crawler.Library
{
	public enum HtmlPathItemType
	{
		Root,
		Relative,
		Node,
		Attribute,
		SplittedAttribute,
		Position,
		Text,
		Unkown
	}
}
