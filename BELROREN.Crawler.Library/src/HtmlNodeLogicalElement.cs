/*
 * A LogicalElement that wraps one HtmlAgilityPack text node, given to the constructor and
 * replaceable through the property.
 */
using BELROREN.Crawler.Library.Core;
using HtmlAgilityPack;

namespace BELROREN.Crawler.Library
{
	public class HtmlNodeLogicalElement : LogicalElement
	{
		private HtmlTextNode _HtmlTextNode;

		public HtmlNodeLogicalElement(HtmlTextNode htmlTextNode)
		{
			this.HtmlTextNode = htmlTextNode;
		}

		public HtmlTextNode HtmlTextNode
		{
			get { return _HtmlTextNode; }
			set { _HtmlTextNode = value; }
		}
	}
}
