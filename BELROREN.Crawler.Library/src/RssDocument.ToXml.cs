using System.Web;
using System.Xml;
using HtmlAgilityPack;

namespace BELROREN.Crawler.Library
{
	public partial class RssDocument
	{
		/// <summary>
		/// Copies the children of an html node under an xml node: elements keep their names as
		/// written (so "pubDate" stays "pubDate", and "dc:creator" keeps its prefix without a
		/// namespace) with their attributes, and text is decoded. Comments, text outside the root
		/// element and a second root element are left out; an element whose name xml does not
		/// allow gives its children to its parent, and such an attribute is dropped.
		/// </summary>
		public static void ToXml(HtmlNode htmlNode, XmlDocument xml, XmlNode xmlNode)
		{
			foreach (var child in htmlNode.ChildNodes)
			{
				if (child is HtmlTextNode)
				{
					if (!(xmlNode is XmlDocument))
						xmlNode.AppendChild(xml.CreateTextNode(HttpUtility.HtmlDecode(((HtmlTextNode)child).Text)));
				}
				else if (!child.Name.StartsWith("#"))
				{
					var htmlChild = (HtmlNode)child;
					XmlElement element;
					try
					{
						element = xml.CreateElement(htmlChild.OriginalName);
					}
					catch (XmlException)
					{
						ToXml(htmlChild, xml, xmlNode);
						continue;
					}
					if (xmlNode is XmlDocument && xml.DocumentElement != null)
						continue;

					foreach (var attribute in htmlChild.Attributes)
					{
						try
						{
							element.SetAttribute(attribute.OriginalName, HttpUtility.HtmlDecode(attribute.Value));
						}
						catch (XmlException)
						{
						}
					}
					xmlNode.AppendChild(element);
					ToXml(htmlChild, xml, element);
				}
			}
		}
	}
}
