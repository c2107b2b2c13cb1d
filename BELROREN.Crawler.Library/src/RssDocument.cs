/*
 * Parses RSS 1.0, RSS 2.0 and Atom feeds into channel fields plus a list of RssData entries, and
 * enumerates those entries. CreateFromUri downloads a page and hands its rewound stream to
 * CreateFromStream. CreateFromStream loads the stream as XML, falling back to HtmlAgilityPack's
 * XML output if loading fails. It then registers namespace prefixes and reads channel and entry
 * fields with XPath. Entry text that looks like HTML is reduced to its inner text with scripts
 * removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BELROREN.Crawler.Library.Core;
using HtmlAgilityPack;
using Ude;


namespace BELROREN.Crawler.Library
{
	/// <summary>
	/// Work with web RSS
	/// </summary>
	public partial class RssDocument : IEnumerable<RssData>
	{
		List<RssData> _Items;
		string _Title;
		string _Link;
		string _Description;
		string _LastBuildDate;
		string _Generator;
		string _Language;

		public RssDocument()
		{
			Items = new List<RssData>();
		}

		public List<RssData> Items
		{
			get { return _Items; }
			set { _Items = value; }
		}


		public string Title
		{
			get { return _Title; }
			set { _Title = value; }
		}

		public string Link
		{
			get { return _Link; }
			set { _Link = value; }
		}

		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		public string LastBuildDate
		{
			get { return _LastBuildDate; }
			set { _LastBuildDate = value; }
		}

		public string Generator
		{
			get { return _Generator; }
			set { _Generator = value; }
		}	

		public string Language
		{
			get { return _Language; }
			set { _Language = value; }
		}

		Uri _ResponseUri;
		public Uri ResponseUri
		{
			get { return _ResponseUri; }
			set { _ResponseUri = value; }
		}

		Uri _RequestUri;
		public Uri RequestUri
		{
			get { return _RequestUri; }
			set { _RequestUri = value; }
		}

		public IEnumerator<RssData> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public static string GetNodeValue(XmlNode selectNode, string xPath, XmlNamespaceManager nsmgr, string defaultValue = null)
		{
			// For a union path, SelectSingleNode returns the first match in document order, not
			// the first alternative. A missing node gives defaultValue, and found text passes
			// through CleanText.
			var node = selectNode.SelectSingleNode(xPath, nsmgr);
			if (node == null) return defaultValue;
			return BaseBlogElement.CleanText(node.Value);
		}

		public static string GetNodeValueByPriority(XmlNode selectNode, 
			IEnumerable<string> xPaths,
			XmlNamespaceManager nsmgr, 
			string defaultValue = null)
		{
			// Paths are tried one at a time, so an earlier path wins even if a later one matches
			// earlier in the document. This lets an Atom alternate link beat a plain link.
			foreach (var xPath in xPaths)
			{
				var node = selectNode.SelectSingleNode(xPath, nsmgr);
				if (node != null) return  BaseBlogElement.CleanText(node.Value);
			}
			return defaultValue;
		}

		public static RssDocument CreateFromUri(string uri)
		{
			return CreateFromUri(new Uri(uri));
		}

		public static RssDocument CreateFromUri(Uri uri)
		{
			using (WebDocument webDocument = WebDocument.DownloadPage(uri))
			{
				// Rewinding makes parsing start at the first byte wherever the download left the
				// stream.
				webDocument.Stream.Position = 0;

				var rssDocument = CreateFromStream(webDocument.Stream);
				rssDocument.RequestUri = uri;
				rssDocument.ResponseUri = webDocument.ResponseUri;
				return rssDocument;
			}
		}

		/// <summary>
		/// transform an html document into an xml document
		/// </summary>
		public static XmlDocument ToXml(HtmlDocument htmlDocument)
		{
			var xml = new XmlDocument();
			ToXml(htmlDocument.DocumentNode, xml, xml);
			return xml;
		}

		public static RssDocument CreateFromStream(Stream stream)
		{
			XmlDocument xml = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			xml.XmlResolver = null;
			try
			{
				xml.Load(stream);
			}
			catch (Exception)
			{
				//transform to xhtml
				var htmlDocument = new HtmlDocument();
				// The failed XML load may have consumed part of the stream, so it is rewound
				// before the HTML parser reads it; this requires a seekable stream.
				stream.Position = 0;
				htmlDocument.OptionOutputAsXml = true;
				htmlDocument.OptionFixNestedTags = true;
				htmlDocument.Load(stream);
				xml = ToXml(htmlDocument);
			}

			if (xml.DocumentElement == null)
			{
				throw new NotValidException("Not a valid rss feed");
			}

			var nsmgr = new XmlNamespaceManager(xml.NameTable);
			nsmgr.AddNamespace("rdf", "http://www.w3.org/1999/02/22-rdf-syntax-ns#");
			nsmgr.AddNamespace("atom", "http://www.w3.org/2005/Atom");
			nsmgr.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
			nsmgr.AddNamespace("rss", "http://purl.org/rss/1.0/");
			nsmgr.AddNamespace("feedburner", "http://rssnamespace.org/feedburner/ext/1.0");
			nsmgr.AddNamespace("content", "http://purl.org/rss/1.0/modules/content/");

			// Each prefixed root attribute registers its local name as a prefix and its value as
			// the URI, so a declaration such as xmlns:media makes media: usable in the queries
			// below.
			if (xml.DocumentElement != null)
				foreach (XmlAttribute attr in xml.DocumentElement.Attributes)
				{
					if (string.IsNullOrEmpty(attr.Prefix)) continue;
					nsmgr.AddNamespace(attr.LocalName, attr.Value);
				}

			// Unprefixed paths match RSS 2.0, which has no default namespace. RSS 1.0 and Atom
			// elements sit in a default namespace, so they need the rss: and atom: prefixes.
			var rssDocument = new RssDocument
			{
				Title = GetNodeValue(xml, "//channel/title/text()|//rss:channel/rss:title/text()|//atom:feed/atom:title/text()", nsmgr),
				Link = GetNodeValueByPriority(xml, "//atom:feed/atom:link[@rel='alternate']/@href|//channel/link[@rel='alternate']/text()|//channel/link/text()|//rss:channel/rss:link/text()".Split('|'), nsmgr),
				Description = GetNodeValue(xml, "//channel/description/text()|//rss:channel/rss:description/text()", nsmgr),
				LastBuildDate = GetNodeValue(xml, "//channel/lastBuildDate/text()|//rss:channel/rss:lastBuildDate/text()|//atom:feed/atom:updated/text()", nsmgr),
				Generator = GetNodeValue(xml, "//channel/generator/text()|//rss:channel/rss:generator/text()|//atom:feed/atom:generator/text()", nsmgr),
				Language = GetNodeValue(xml, "//channel/language/text()|//rss:channel/rss:language/text()", nsmgr),

			};

			// Entries are RSS 2.0 items, Atom entries or RSS 1.0 items under rdf:RDF; the paths
			// below are relative to each entry node.
			foreach (XmlNode node in xml.SelectNodes("//channel/item|//atom:entry|/rdf:RDF/rss:item", nsmgr))
			{
				var rssData = new RssData
				{
					Author = GetNodeValue(node, "author/text()|dc:creator/text()|atom:author/atom:name/text()|rss:author/text()|creator/text()", nsmgr),
					Title = GetNodeValue(node, "title/text()|atom:title/text()|rss:title/text()", nsmgr),
					Link = GetNodeValueByPriority(node, "link/text()|feedburner:origLink/text()|rss:link/text()|atom:link[@rel='alternate']/@href|atom:link/@href".Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries), nsmgr),
					Comments = GetNodeValue(node, "comments/text()|rss:comments/text()", nsmgr),
					PubDate = GetNodeValue(node, "pubDate/text()|atom:published/text()|dc:date/text()|rss:date/text()", nsmgr),
					Description = GetNodeValue(node, "description/text()|rss:description/text()", nsmgr),
					Content = GetNodeValue(node, "atom:content/text()|content:encoded/text()|rss:content/text()|encoded/text()", nsmgr),
					Summary = GetNodeValue(node, "atom:summary/text()", nsmgr),
					Owner = rssDocument,
					Index = rssDocument.Items.Count
				};

				string text;
				// Only fields that look like HTML are replaced by their text; plain values stay as
				// they are.
				if (IsHtml(rssData.Description, out text))
				{
					rssData.Description = text;
				}
				if (IsHtml(rssData.Summary, out text))
				{
					rssData.Summary = text;
				}
				if (IsHtml(rssData.Content, out text))
				{
					rssData.Content = text;
				}

				rssDocument.Items.Add(rssData);
			}

			return rssDocument;
		}

		public static bool IsHtml(string value, out string text)
		{
			// text stays null whenever false is returned.
			text = null;	
			if (value==null) 
				return false;

			int openingTags = value.Count(c => c == '<');
			int closingTags = value.Count(c => c == '>');
			// A value counts as HTML only with at least three '<' and three '>'. "<b>x</b>" has
			// two of each and is kept, while "<p><b>x</b></p>" has four and is converted.
			if (2 < openingTags && 2 < closingTags)
			{
				var htmlDocument = new HtmlDocument();
				htmlDocument.LoadHtml(value);
				if (htmlDocument.DocumentNode != null)
				{
					// ToArray takes a snapshot of the script nodes so the tree is not changed
					// while it is being iterated.
					foreach (IHtmlBaseNode item in htmlDocument.DocumentNode.SelectNodes("//script").ToArray())
						item.ParentNode.RemoveChild(item as HtmlNode);
					// Scripts were removed first so their code does not appear in InnerText; the
					// text is trimmed and then cleaned.
					text = BaseBlogElement.CleanText(htmlDocument.DocumentNode.InnerText.Trim());
					return true;
				}
			}
			return false;
		}
	}
}
