/*
 * Enumeration of the kinds of content a content filter extracts.
 */
namespace BELROREN.Crawler.Library
{
	public enum ContentFilterType
	{
		Article,
		Paragraphs,
		Text,
		Image,
		Headline,
		Author,
		Name,
		Email,
		Width,
		Height,
		Uri,
		Description
	}
}
