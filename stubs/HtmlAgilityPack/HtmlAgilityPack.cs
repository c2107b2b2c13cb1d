// Stands in for the customised HtmlAgilityPack the crawler (BELROREN.Crawler.Library) was written for: HtmlNode and
// HtmlAttribute share IHtmlBaseNode, XPath attribute steps (//@href, .//*/@*) give HtmlAttribute
// items, SelectNodes gives an empty collection where nothing matches, and every parsed node has
// one wrapper object, so nodes can be compared and used as keys. Parsing and XPath are handed on
// to the stock HtmlAgilityPack package (alias "hap").
extern alias hap;

using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.XPath;

namespace HtmlAgilityPack
{
    public interface IHtmlBaseNode
    {
        string Name { get; }
        HtmlAttributeCollection Attributes { get; }
        HtmlNodeCollection ChildNodes { get; }
        string InnerText { get; }
        HtmlNode ParentNode { get; }
        IHtmlBaseNode NextSibling { get; }
        IHtmlBaseNode PreviousSibling { get; }
        int StreamPosition { get; }
    }

    public class HtmlDocument
    {
        readonly hap::HtmlAgilityPack.HtmlDocument _document = new hap::HtmlAgilityPack.HtmlDocument();

        public bool OptionOutputAsXml
        {
            get { return _document.OptionOutputAsXml; }
            set { _document.OptionOutputAsXml = value; }
        }

        public bool OptionFixNestedTags
        {
            get { return _document.OptionFixNestedTags; }
            set { _document.OptionFixNestedTags = value; }
        }

        public HtmlNode DocumentNode
        {
            get { return HtmlNode.Wrap(_document.DocumentNode); }
        }

        public void LoadHtml(string html)
        {
            _document.LoadHtml(html);
        }

        public void Load(Stream stream)
        {
            _document.Load(stream);
        }

        public void Load(Stream stream, Encoding encoding)
        {
            _document.Load(stream, encoding);
        }
    }

    public class HtmlNode : IHtmlBaseNode
    {
        static readonly ConditionalWeakTable<hap::HtmlAgilityPack.HtmlNode, HtmlNode> Wrappers =
            new ConditionalWeakTable<hap::HtmlAgilityPack.HtmlNode, HtmlNode>();

        internal readonly hap::HtmlAgilityPack.HtmlNode Inner;

        internal HtmlNode(hap::HtmlAgilityPack.HtmlNode inner)
        {
            Inner = inner;
        }

        internal static HtmlNode Wrap(hap::HtmlAgilityPack.HtmlNode inner)
        {
            if (inner == null)
                return null;
            return Wrappers.GetValue(inner, n => n is hap::HtmlAgilityPack.HtmlTextNode ? new HtmlTextNode(n) : new HtmlNode(n));
        }

        public string Name { get { return Inner.Name; } }

        /// <summary>The name as written in the source (Name is lower case).</summary>
        public string OriginalName { get { return Inner.OriginalName; } }

        /// <summary>
        /// Builds a new read-only view on each call, with no Add or Remove. In HtmlAgilityPack,
        /// Attributes is the node's own editable collection.
        /// </summary>
        public HtmlAttributeCollection Attributes { get { return new HtmlAttributeCollection(Inner.Attributes); } }

        public HtmlNodeCollection ChildNodes
        {
            // Builds a fresh list on each call, so adding items to it or removing them leaves the
            // document unchanged. In HtmlAgilityPack, ChildNodes is the node's own live
            // collection.
            get
            {
                var result = new HtmlNodeCollection();
                foreach (var child in Inner.ChildNodes)
                    result.Add(Wrap(child));
                return result;
            }
        }

        public string InnerText { get { return Inner.InnerText; } }

        public string OuterHtml { get { return Inner.OuterHtml; } }

        public HtmlNode ParentNode { get { return Wrap(Inner.ParentNode); } }

        public HtmlNode NextSibling { get { return Wrap(Inner.NextSibling); } }

        public HtmlNode PreviousSibling { get { return Wrap(Inner.PreviousSibling); } }

        IHtmlBaseNode IHtmlBaseNode.NextSibling { get { return NextSibling; } }

        IHtmlBaseNode IHtmlBaseNode.PreviousSibling { get { return PreviousSibling; } }

        public int StreamPosition { get { return Inner.StreamPosition; } }

        public HtmlNode RemoveChild(HtmlNode oldChild)
        {
            // A null oldChild throws NullReferenceException here. HtmlAgilityPack throws
            // ArgumentNullException instead.
            return Wrap(Inner.RemoveChild(oldChild.Inner));
        }

        /// <summary>
        /// Elements, text nodes and attributes the XPath selects, in document order; empty when
        /// nothing matches.
        /// </summary>
        public HtmlNodeCollection SelectNodes(string xpath)
        {
            var result = new HtmlNodeCollection();
            var iterator = Inner.CreateNavigator().Select(xpath);
            while (iterator.MoveNext())
                result.Add(ToBaseNode((hap::HtmlAgilityPack.HtmlNodeNavigator)iterator.Current));
            return result;
        }

        public IHtmlBaseNode SelectSingleNode(string xpath)
        {
            var navigator = Inner.CreateNavigator().SelectSingleNode(xpath);
            return navigator == null ? null : ToBaseNode((hap::HtmlAgilityPack.HtmlNodeNavigator)navigator);
        }

        static IHtmlBaseNode ToBaseNode(hap::HtmlAgilityPack.HtmlNodeNavigator navigator)
        {
            // On an attribute the navigator's CurrentNode is the owner element; LocalName names
            // the attribute.
            if (navigator.NodeType == XPathNodeType.Attribute)
                return HtmlAttribute.Wrap(navigator.CurrentNode.Attributes[navigator.LocalName]);
            return Wrap(navigator.CurrentNode);
        }
    }

    public class HtmlTextNode : HtmlNode
    {
        internal HtmlTextNode(hap::HtmlAgilityPack.HtmlNode inner) : base(inner)
        {
        }

        public string Text
        {
            get { return ((hap::HtmlAgilityPack.HtmlTextNode)Inner).Text; }
        }
    }

    public class HtmlAttribute : IHtmlBaseNode
    {
        static readonly ConditionalWeakTable<hap::HtmlAgilityPack.HtmlAttribute, HtmlAttribute> Wrappers =
            new ConditionalWeakTable<hap::HtmlAgilityPack.HtmlAttribute, HtmlAttribute>();

        readonly hap::HtmlAgilityPack.HtmlAttribute _inner;

        HtmlAttribute(hap::HtmlAgilityPack.HtmlAttribute inner)
        {
            _inner = inner;
        }

        internal static HtmlAttribute Wrap(hap::HtmlAgilityPack.HtmlAttribute inner)
        {
            if (inner == null)
                return null;
            return Wrappers.GetValue(inner, a => new HtmlAttribute(a));
        }

        public string Name { get { return _inner.Name; } }

        public string OriginalName { get { return _inner.OriginalName; } }

        public string Value { get { return _inner.Value; } }

        /// <summary>The attribute's value.</summary>
        public string InnerText { get { return _inner.Value; } }

        /// <summary>The element that carries the attribute.</summary>
        public HtmlNode ParentNode { get { return HtmlNode.Wrap(_inner.OwnerNode); } }

        public int StreamPosition { get { return _inner.StreamPosition; } }

        /// <summary>An attribute has no attributes of its own.</summary>
        public HtmlAttributeCollection Attributes { get { return new HtmlAttributeCollection(null); } }

        /// <summary>An attribute has no child nodes.</summary>
        public HtmlNodeCollection ChildNodes { get { return new HtmlNodeCollection(); } }

        /// <summary>The next attribute of the same element.</summary>
        public IHtmlBaseNode NextSibling { get { return Sibling(1); } }

        /// <summary>The previous attribute of the same element.</summary>
        public IHtmlBaseNode PreviousSibling { get { return Sibling(-1); } }

        IHtmlBaseNode Sibling(int step)
        {
            var attributes = _inner.OwnerNode.Attributes;
            var index = attributes.IndexOf(_inner) + step;
            return index >= 0 && index < attributes.Count ? Wrap(attributes[index]) : null;
        }
    }

    public class HtmlNodeCollection : List<IHtmlBaseNode>
    {
    }

    public class HtmlAttributeCollection : IEnumerable<HtmlAttribute>
    {
        readonly hap::HtmlAgilityPack.HtmlAttributeCollection _inner;

        internal HtmlAttributeCollection(hap::HtmlAgilityPack.HtmlAttributeCollection inner)
        {
            _inner = inner;
        }

        public int Count { get { return _inner == null ? 0 : _inner.Count; } }

        /// <summary>The attribute of that name, or null.</summary>
        public HtmlAttribute this[string name]
        {
            get { return _inner == null ? null : HtmlAttribute.Wrap(_inner[name]); }
        }

        public IEnumerator<HtmlAttribute> GetEnumerator()
        {
            if (_inner == null)
                yield break;
            foreach (var attribute in _inner)
                yield return HtmlAttribute.Wrap(attribute);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
