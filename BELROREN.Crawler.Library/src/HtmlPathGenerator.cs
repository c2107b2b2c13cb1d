/*
 * Builds and evaluates XPath-like paths over an HTML tree so that similar nodes can be found
 * again. Create walks from a node up through its ancestors and records each step's name, filtered
 * attribute values turned into loose regexes, and a same-name sibling position when needed. Select
 * then replays such a path from a starting node: it matches child names, scores attribute and
 * position conditions by weight, and yields node-to-path mappings. The include, exclude and split
 * settings on an instance are shared by path creation and matching, so they should stay the same
 * between the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using System.Text.RegularExpressions;

namespace BELROREN.Crawler.Library
{
    public class HtmlPathGenerator
    {
        public HtmlPathGenerator()
        {
            // Each key is an attribute name whose value is split on the mapped separator before
            // matching; values are compared in lower case in Create.
            SplitAtributeFilters = new Dictionary<string, string>();
            // With class split on a space, "btn primary" becomes two separate conditions, so a
            // node still matches when it gains or loses one class.
            SplitAtributeFilters.Add("class", " ");
        }

        /// <summary>
        /// When non-empty, only attributes whose lower-cased names appear here are recorded by
        /// Create.
        /// </summary>
        public string[] IncludeAtributeFilters { get; set; }
        /// <summary>
        /// When non-empty, attributes named here are left out; the include list is checked first.
        /// </summary>
        public string[] ExcludeAtributeFilters { get; set; }
        public Dictionary<string, string> SplitAtributeFilters { get; set; }

        //divgenerator div [1], [2], [3]
        public static int NodeTypeIndex(IHtmlBaseNode htmlNode)
        {
            // Gives a 1-based position among siblings with the same tag name, as in XPath div[2].
            // With siblings p, div, div, the second div counts the earlier div and returns 2.
            var index = 1;
            foreach (var node in htmlNode.ParentNode.ChildNodes)
            {
                if (node == htmlNode)
                    break;
                if (node.Name == htmlNode.Name)
                    index += 1;
            }

            return index;
        }

        /// <summary>
        /// Splits lazily on any of several literal separators, trying them in order at each
        /// position. When includeSplitters is true, each separator is also yielded, so
        /// Split("a_b-c", true, "_", "-") gives "a", "_", "b", "-", "c".
        /// </summary>
        public static IEnumerable<string> Split(string value, bool includeSplitters, params string[] splitters)
        {
            int prev = 0;
            int i;
            for (i = 0; i < value.Length; i++)
            {
                for (int j = 0; j < splitters.Length; j++)
                {
                    var splitter = splitters[j];
                    bool matched = true;
                    for (int x = 0; x < splitter.Length; x++)
                    {
                        if (i + x >= value.Length)
                        {
                            matched = false;
                            break;
                        }
                        if (value[i + x] != splitter[x])
                        {
                            matched = false;
                            break;
                        }
                    }
                    if (matched)
                    {
                        // Skips the empty piece when a separator sits at the start of the string
                        // or right after the previous piece.
                        if (prev < i)
                        {
                            yield return value.Substring(prev, i - prev);
                        }

                        if (includeSplitters)
                        {
                            yield return splitter;
                        }

                        // Moves past the separator; the for loop's own increment then moves one
                        // more step.
                        i += splitter.Length;
                        prev = i;

                        //we found match break this loop
                        break;
                    }
                }
            }

            // When a separator ends the string, i ends at Length + 1 and prev equals Length, so
            // this check stops an out-of-range Substring. After a normal end, i equals Length and
            // the tail is returned.
            if (prev < i && i <= value.Length)
            {
                yield return value.Substring(prev, i - prev);
            }
        }

        /// <summary>
        /// Turns a literal attribute value into an unanchored pattern that tolerates changing ids.
        /// "item-42" is split into "item", "-" and "42". "42" contains only hex digits, so it
        /// becomes a hex-digit run, and the result is "item-[0123456789abcdef]+".
        /// </summary>
        public static string ToRegex(string value)
        {
            var regexString = Regex.Escape(value);

            string regex = "";

            // Splitting after escaping keeps "_" and "-" as literal pieces between the generalized
            // words.
            foreach (var word in Split(regexString, true, "_", "-"))
            {
                // Words made only of the letters a to f, such as "cafe", are generalized too.
                if (Regex.Match(word, "^[0123456789abcdef]+$", RegexOptions.IgnoreCase).Success)
                {
                    regex += "[0123456789abcdef]+";
                }
                else
                {
                    // Only digit runs inside mixed words are loosened: "col12" becomes "col\d+".
                    regex += Regex.Replace(word, @"\d+", "\\d+");
                }
            }

            return regex;
        }

        /// <summary>
        /// Returns the smallest index at which any of the values occurs, or -1 if none occurs.
        /// Index("a.b#c", "#", ".") finds 3 and 1 and returns 1.
        /// </summary>
        public static int Index(string value, params string[] values)
        {
            List<int> indexes = new List<int>();
            foreach (var val in values)
            {
                var index = value.IndexOf(val);
                if (index >= 0)
                    indexes.Add(index);
            }

            if (indexes.Any())
                return indexes.Min(c => c);
            else
                return -1;
        }

        /// <summary>
        /// The path is built leaf-first by prepending, so it reads from the topmost ancestor down
        /// to the node. The walk stops at the first node that has no parent, so that node itself is
        /// never added.
        /// </summary>
        public HtmlPath Create(IHtmlBaseNode htmlNode, bool includeTextSelection, bool alwaysIncludePosition = false)
        {
            HtmlPath htmlPath = new HtmlPath();

            var curNode = htmlNode;

            HtmlPathItem attribute = null;

            while (curNode != null && curNode.ParentNode != null)
            {
                if (curNode is HtmlAttribute)
                {
                    var pathItem = new HtmlPathItem { Name = curNode.Name, Type = HtmlPathItemType.Attribute };
                    htmlPath.AddFirst(pathItem);
                    attribute = pathItem;
                }
                else if (curNode is HtmlTextNode)
                {
                    var pathItem = new HtmlPathItem { Name = "text()", Type = HtmlPathItemType.Text };
                    // Without includeTextSelection, a text node adds nothing, and the path ends at
                    // its element.
                    if (includeTextSelection)
                    {
                        htmlPath.AddFirst(pathItem);

                        if (alwaysIncludePosition)
                        {
                            pathItem.Attributes.Add(new HtmlPathItem
                            {
                                Name = "position()",
                                Type = HtmlPathItemType.Position,
                                Value = NodeTypeIndex(curNode).ToString()
                            });
                        }
                    }
                }
                else
                {
                    var pathItem = new HtmlPathItem { Name = curNode.Name, Type = HtmlPathItemType.Node };
                    // Lower-casing the name makes the filter lists and the split dictionary
                    // case-insensitive for recorded attributes.
                    foreach (HtmlAttribute att in curNode.Attributes)
                    {
                        var attName = att.OriginalName.ToLower();
                        bool includeFilter = this.IncludeAtributeFilters != null && this.IncludeAtributeFilters.Length > 0;
                        bool excludeFilter = this.ExcludeAtributeFilters != null && this.ExcludeAtributeFilters.Length > 0;
                        //Filteri
                        if (this.IncludeAtributeFilters != null && this.IncludeAtributeFilters.Length > 0 && !this.IncludeAtributeFilters.Contains(attName))
                        {
                        }
                        else if (this.ExcludeAtributeFilters != null && this.ExcludeAtributeFilters.Length > 0 && this.ExcludeAtributeFilters.Contains(attName))
                        {
                        }
                        else
                        {
                            string[] values;
                            // A split attribute yields one SplittedAttribute condition per part.
                            // Other attributes yield a single Attribute condition for the whole
                            // value.
                            if (SplitAttributeValue(attName, att.Value, out values))
                            {
                                foreach (var val in values)
                                    pathItem.Attributes.Add(new HtmlPathItem { Name = attName, Type = HtmlPathItemType.SplittedAttribute, Value = ToRegex(val) });
                            }
                            else
                                pathItem.Attributes.Add(new HtmlPathItem { Name = attName, Type = HtmlPathItemType.Attribute, Value = ToRegex(att.Value) });
                        }

                    }

                    // A position is added only when no attribute survived filtering, unless
                    // alwaysIncludePosition forces it. This keeps paths tolerant of reordering
                    // whenever attributes can identify the node.
                    if (!pathItem.Attributes.Any() || alwaysIncludePosition)
                    {
                        pathItem.Attributes.Add(new HtmlPathItem
                        {
                            Name = "position()",
                            Type = HtmlPathItemType.Position,
                            Value = NodeTypeIndex(curNode).ToString()
                        });
                    }

                    attribute = null;
                    htmlPath.AddFirst(pathItem);
                }

                curNode = curNode.ParentNode;
            }

            // Links each item to the one after it, root to leaf. Select follows these Next links.
            HtmlPathItem prev = null;
            foreach (var item in htmlPath)
            {
                if (prev != null)
                    prev.Next = item;
                prev = item;
            }

            // Weights are set only after the chain is complete; Select later adds them up when it
            // scores attribute conditions.
            htmlPath.SetWeight();

            return htmlPath;
        }

        /// <summary>
        /// Checks the name exactly as stored on the attribute against the include list first, then
        /// the exclude list.
        /// </summary>
        public bool IsValid(HtmlAttribute attribute)
        {
            if (this.IncludeAtributeFilters != null && this.IncludeAtributeFilters.Length > 0 && !this.IncludeAtributeFilters.Contains(attribute.Name))
                return false;
            if (this.ExcludeAtributeFilters != null && this.ExcludeAtributeFilters.Length > 0 && this.ExcludeAtributeFilters.Contains(attribute.Name))
                return false;
            return true;
        }

        /// <summary>
        /// Returns whether attributeName has a separator. result always holds the parts: the whole
        /// value when the name has no separator, otherwise the non-empty pieces.
        /// </summary>
        public bool SplitAttributeValue(string attributeName, string value, out string[] result)
        {
            var hasSplit = SplitAtributeFilters.ContainsKey(attributeName);
            result = !hasSplit
                ? new[] { value }
                : value.Split(new[] { SplitAtributeFilters[attributeName] }, StringSplitOptions.RemoveEmptyEntries);

            return hasSplit;

        }

        public HtmlPath GetRelative(HtmlPath path, IHtmlBaseNode htmlNode, bool alwaysIncludePosition = false)
        {
            // Text selection stays off, and alwaysIncludePosition is passed on to Create.
            var htmlPath = this.Create(htmlNode, false, alwaysIncludePosition);
            // Only text selection differs from a plain Create. The relation between the two paths
            // is computed by HtmlPath.RelativePath.
            return HtmlPath.RelativePath(path, htmlPath);
        }

        /// <summary>
        /// Checks one node against one path item. For an element this covers the name, the position
        /// and each attribute condition, the latter through a recursive call with the attribute
        /// node.
        /// </summary>
        public bool CompareNodes(IHtmlBaseNode htmlNode, HtmlPathItem pathItem)
        {
            if (htmlNode is HtmlNode)
            {
                var node = htmlNode as HtmlNode;
                if (node.Name != pathItem.Name)
                    return false;

                foreach (var att in pathItem.Attributes)
                {
                    if (att.Type == HtmlPathItemType.Position)
                    {
                        if (NodeTypeIndex(node).ToString() != att.Value)
                            return false;
                        continue;
                    }
                    if (!CompareNodes(node.Attributes[att.Name], att))
                        return false;
                }

                return true;
            }
            else if (htmlNode is HtmlAttribute)
            {
                var att = htmlNode as HtmlAttribute;
                if (pathItem.Name != att.Name)
                    return false;

                // An attribute item with no value only requires the attribute to exist by name.
                if (!string.IsNullOrEmpty(pathItem.Value))
                {
                    string[] values;
                    if (SplitAttributeValue(pathItem.Name, att.Value, out values))
                    {
                        // For split attributes, one matching part is enough; for example, a class
                        // regex matches if any single class matches it.
                        return Match(pathItem.Value, values);
                    }
                    else
                        return Match(pathItem.Value, att.Value);
                }
                return true;
            }
            return false;
        }

        public IEnumerable<NodeToPathMapping> Select(IHtmlBaseNode current, HtmlPath htmlPath)
        {
            return Select(current, htmlPath.First);
        }

        /// <summary>
        /// Succeeds if the unanchored regex is found in any of the values; with no values it
        /// returns false.
        /// </summary>
        public static bool Match(string regex, params string[] values)
        {
            return values.Any(value => Regex.Match(value, regex).Success);
        }

        /// <summary>
        /// Like the other overload, but also hands back the first value that matched, or null.
        /// </summary>
        public static bool Match(string regex, out string value, params string[] values)
        {
            foreach (var val in values)
            {
                if (Regex.Match(val, regex).Success)
                {
                    value = val;
                    return true;
                }
            }

            value = null;
            return false;
        }
        /// <summary>
        /// Recursively evaluates the chain starting at pathItem against current, yielding one
        /// mapping per match. Text and Attribute items end the chain: their Next link is not
        /// followed.
        /// </summary>
        public IEnumerable<NodeToPathMapping> Select(IHtmlBaseNode current, HtmlPathItem pathItem)
        {
            if (pathItem.Type == HtmlPathItemType.Text)
            {
                foreach (var node in current.ChildNodes)
                {
                    if (node is HtmlTextNode)
                    {
                        var content = ((HtmlTextNode)node).Text;
                        // An item without a value accepts every child text node.
                        if (string.IsNullOrEmpty(pathItem.Value) || HtmlPathGenerator.Match(pathItem.Value, content))
                        {
                            yield return new NodeToPathMapping { Node = node as HtmlTextNode, PathItem = pathItem, Value = Core.BaseBlogElement.CleanText(content) };
                        }
                    }
                }
            }
            else if (pathItem.Type == HtmlPathItemType.Attribute)
            {
                if (current.Attributes[pathItem.Name] != null)
                {
                    var attribute = current.Attributes[pathItem.Name];
                    var isValid = false;
                    var val = "";

                    // A split attribute yields one mapping per matching part. isValid stays false
                    // on this branch, so the whole value is not yielded a second time.
                    if (this.SplitAtributeFilters.ContainsKey(attribute.Name))
                    {
                        var splitted = attribute.Value.Split(new[] { SplitAtributeFilters[attribute.Name] }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var split in splitted)
                        {
                            if (String.IsNullOrEmpty(pathItem.Value))
                            {
                                yield return new NodeToPathMapping { Node = attribute, PathItem = pathItem, Value = Core.BaseBlogElement.CleanText(split) };
                            }
                            else if (HtmlPathGenerator.Match(pathItem.Value, split))
                            {
                                yield return new NodeToPathMapping { Node = attribute, PathItem = pathItem, Value = Core.BaseBlogElement.CleanText(split) };
                            }
                        }
                    }
                    else if (String.IsNullOrEmpty(pathItem.Value))
                        isValid = true;
                    else
                        isValid = HtmlPathGenerator.Match(pathItem.Value, attribute.Value);

                    val = attribute.Value;

                    if (isValid)
                    {
                        yield return new NodeToPathMapping { Node = current.Attributes[pathItem.Name], PathItem = pathItem, Value = Core.BaseBlogElement.CleanText(val) };
                    }
                }
            } // Preverjanje pogoja na atributu.
            else if (pathItem.Name == "..")
            {
                // ".." moves to the parent and goes on with the rest of the path from there.
                var parent = this.Select(current.ParentNode, pathItem.Next);
                foreach (var pm in parent)
                {
                    yield return pm;
                }
            }
            else if (pathItem.Name == ".")
            {
                // If this is last one, return current node
                if (pathItem.Next == null)
                {
                    yield return new NodeToPathMapping { Node = current, PathItem = pathItem, Value = null };
                }
            }
            else
            {
                // Only direct children are searched; deeper matches come from the recursive call
                // for the next item.
                foreach (HtmlNode node in current.ChildNodes)
                {
                    // Preveri pogoje za ime noda.
                    if (node.Name == pathItem.Name)
                    {
                        // Preveri pogoje za atribute in Position v node
                        var valid = true;
                        // Attribute and position conditions are scored, not required all at once.
                        // Each satisfied condition adds its weight, and a total below 0.6 rejects
                        // the node. This lets a node match even when some recorded attributes have
                        // changed.
                        if (pathItem.Attributes.Any())
                        {
                            var total = 0.0;
                            foreach (var childItem in pathItem.Attributes)
                            {
                                if (childItem.Type == HtmlPathItemType.Position)
                                {
                                    // The position check is a strict equality on the same-name
                                    // sibling index.
                                    valid = NodeTypeIndex(node).ToString() == childItem.Value;
                                }
                                else
                                {
                                    valid = false;
                                    // Scans the node's attributes for the condition's name; for
                                    // split attributes, any part that matches the condition's
                                    // regex is enough.
                                    foreach (HtmlAttribute att in node.Attributes)
                                    {
                                        if (att.Name != childItem.Name)
                                            continue;

                                        var val = "";

                                        if (att == null)
                                            valid = false;
                                        else
                                        {
                                            if (SplitAtributeFilters.ContainsKey(att.Name))
                                                valid = HtmlPathGenerator.Match(childItem.Value, out val, att.Value.Split(new[] { SplitAtributeFilters[att.Name] }, StringSplitOptions.RemoveEmptyEntries));
                                            else
                                            {
                                                valid = HtmlPathGenerator.Match(childItem.Value, att.Value);
                                                val = att.Value;
                                            }

                                        }
                                        if (valid)
                                            break;
                                    }

                                }


                                // A condition whose attribute is absent adds nothing to the total.
                                if (valid) total += childItem.Weight;
                            }
                            if (total < 0.6) continue;
                        }

                        // On the last item the matched element itself is yielded; otherwise
                        // matching goes on among its children.
                        if (pathItem.Next == null)
                        {
                            yield return new NodeToPathMapping { Node = node, Value = null, PathItem = pathItem };
                        }
                        else
                        {
                            var children = this.Select(node, pathItem.Next);
                            foreach (var item in children)
                                yield return item;
                        }
                    }
                }
            }

        }

        public IEnumerable<IHtmlBaseNode> SelectNodes(HtmlNode htmlNodeParent, HtmlPath path)
        {
            foreach (var node in htmlNodeParent.ChildNodes)
            {
                foreach (var itm in path)
                {
                    if (IsMatchNodes(node, itm))
                    {
                        

                    }
                }
            }
            return null;
        }

        private IEnumerable<IHtmlBaseNode> SelectNodes(HtmlNode htmlNodeParent, HtmlPathItem htmlPathItem)
        {
            foreach (var node in htmlNodeParent.ChildNodes)
            {
                if (IsMatchNodes(node, htmlPathItem))
                {
                    
                }
            }
            return null;
        }

        /// <summary>
        /// Checks a single node against a single item by name and then by item type. Position and
        /// SplittedAttribute items fall through to false.
        /// </summary>
        public bool IsMatchNodes(IHtmlBaseNode htmlNode, HtmlPathItem pathItem)
        {
            // Name

            if (htmlNode.Name != pathItem.Name)
                return false;

            switch (pathItem.Type)
            {
                case HtmlPathItemType.Attribute:
                    if (!(htmlNode is HtmlAttribute))
                        return false;
                    var htmlAtt = htmlNode as HtmlAttribute;
                    if (!String.IsNullOrEmpty(pathItem.Value))
                    { //Atribut ima tudi vrednost.
                        if (this.SplitAtributeFilters.ContainsKey(htmlAtt.Name))
                        {
                            return Match(pathItem.Value, htmlAtt.Value.Split(new[] { SplitAtributeFilters[htmlAtt.Name] }, StringSplitOptions.RemoveEmptyEntries));
                        }
                        else
                        {
                            return Match(pathItem.Value, htmlAtt.Value);
                        }
                        
                    }
                    return true;

                case HtmlPathItemType.Node:
                    if (!(htmlNode is HtmlNode))
                        return false;
                    return true;

                case HtmlPathItemType.Text:
                    if (!(htmlNode is HtmlTextNode))
                        return false;
                    var node = htmlNode as HtmlTextNode;
                    // Text items need exact equality with the node's text, unlike the regex
                    // matching used for attributes.
                    return pathItem.Value == node.Text;
            }
            return false;
        }
    }
}
