/*
 * Builds extraction rules for a blog site from its RSS feed. It downloads the feed, fetches the
 * page behind each item, and fuzzy-matches the item's title, author and content against the page's
 * text nodes using Levenstein edit distances. The deepest element that holds all matched nodes
 * becomes a "BlogPost" rule, with relative child rules for identity, title, author and content
 * text. GenerateRuleSet drives this per feed item, and each call to GenerateRules gets the rules
 * found so far so it can look inside already recognised post containers first. A second path
 * gathers HtmlPaths for titles and content, stores them in paths.xml and folds them into weighted
 * GraphNode trees. Static helpers turn nodes into ancestor chains, XPath strings and digit-bearing
 * identifier attributes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Web;
using BELROREN.Crawler.Library.Core;
using BELROREN.Crawler.Library.ID3;
using System.Xml;
using HtmlAgilityPack;

namespace BELROREN.Crawler.Library
{
    /// <summary>
    /// Holds no fields, so every method works only on its arguments and on objects it creates, and
    /// static and instance methods can be mixed freely.
    /// </summary>
    public class RuleGenerator
    {
        /// <summary>
        /// For each of Content, Description and Summary in turn, finds the longest ending that
        /// every item shares and cuts it from all items. Example: "Hello world. Read more" and
        /// "Other text. Read more" share ". Read more" (11 characters), leaving "Hello world" and
        /// "Other text".
        /// </summary>
        public static void CleanRssItems(RssDocument rssDocument)
        {
            // Feeds with four or fewer items are left untouched.
            if (rssDocument.Items.Count > 4)
            {
                // Starting at Int32.MaxValue means the first comparison is bounded only by the two
                // string lengths. After each item the value holds the suffix length common to all
                // items seen so far, so it can only shrink.
                var minSuffixLen = Int32.MaxValue;
                // Item 0 is the reference text, and every other item is compared against it from
                // the end backwards.
                var sharedSuffix = rssDocument.Items[0].Content;
                if (!string.IsNullOrEmpty(sharedSuffix))
                {
                    for (var i = 1; i < rssDocument.Items.Count; i++)
                    {
                        var item = rssDocument.Items[i].Content;
                        if (string.IsNullOrEmpty(item))
                        {
                            // One empty item means no suffix is shared by all items, so trimming
                            // is turned off for this field.
                            minSuffixLen = 0;
                            break;
                        }
                        // Capping by the previous minSuffixLen makes the result the suffix shared
                        // by every item, not only by item 0 and the current item.
                        var suffixLen = Math.Min(Math.Min(sharedSuffix.Length, item.Length), minSuffixLen);
                        minSuffixLen = 0;
                        while (minSuffixLen < suffixLen)
                        {
                            // Index minSuffixLen counts back from the last character of both
                            // strings; the loop stops at the first difference.
                            if (sharedSuffix[sharedSuffix.Length - 1 - minSuffixLen] != item[item.Length - 1 - minSuffixLen])
                                break;
                            minSuffixLen++;
                        }
                    }
                    // A positive length is only reached when no item was empty, and it never
                    // exceeds any item's length, so each Substring stays in range, including the
                    // one for item 0.
                    if (minSuffixLen > 0)
                        foreach (var itm in rssDocument.Items)
                            itm.Content = itm.Content.Substring(0, itm.Content.Length - minSuffixLen);
                }

                // Same suffix search as above, applied to Description with fresh state.
                minSuffixLen = Int32.MaxValue;
                sharedSuffix = rssDocument.Items[0].Description;
                if (!string.IsNullOrEmpty(sharedSuffix))
                {
                    for (var i = 1; i < rssDocument.Items.Count; i++)
                    {
                        var item = rssDocument.Items[i].Description;
                        if (string.IsNullOrEmpty(item))
                        {
                            minSuffixLen = 0;
                            break;
                        }
                        var suffixLen = Math.Min(Math.Min(sharedSuffix.Length, item.Length), minSuffixLen);
                        minSuffixLen = 0;
                        while (minSuffixLen < suffixLen)
                        {
                            if (sharedSuffix[sharedSuffix.Length - 1 - minSuffixLen] != item[item.Length - 1 - minSuffixLen])
                                break;
                            minSuffixLen++;
                        }
                    }
                    if (minSuffixLen > 0)
                        foreach (var itm in rssDocument.Items)
                            itm.Description = itm.Description.Substring(0, itm.Description.Length - minSuffixLen);
                }

                // Same suffix search again, applied to Summary.
                minSuffixLen = Int32.MaxValue;
                sharedSuffix = rssDocument.Items[0].Summary;
                if (!string.IsNullOrEmpty(sharedSuffix))
                {
                    for (var i = 1; i < rssDocument.Items.Count; i++)
                    {
                        var item = rssDocument.Items[i].Summary;
                        if (string.IsNullOrEmpty(item))
                        {
                            minSuffixLen = 0;
                            break;
                        }
                        var suffixLen = Math.Min(Math.Min(sharedSuffix.Length, item.Length), minSuffixLen);
                        minSuffixLen = 0;
                        while (minSuffixLen < suffixLen)
                        {
                            if (sharedSuffix[sharedSuffix.Length - 1 - minSuffixLen] != item[item.Length - 1 - minSuffixLen])
                                break;
                            minSuffixLen++;
                        }
                    }
                    if (minSuffixLen > 0)
                        foreach (var itm in rssDocument.Items)
                            itm.Summary = itm.Summary.Substring(0, itm.Summary.Length - minSuffixLen);
                }
            }
        }

        /// <summary>
        /// Generates aggregated rules for a rss
        /// </summary>
        public RuleSet GenerateRuleSet(string rssUri)
        {
            // itemCount is decremented on each rule that succeeds and the loop stops once it drops
            // below zero, so at most three rules come from the first pass (2, 1, 0, -1).
            var ruleList = new RuleSet() { Uri = rssUri };
            var itemCount = 2;
            // The feed page is disposed when the using block ends, after all item pages have been
            // processed.
            using (var page = WebDocument.DownloadPage(rssUri))
            {
                // The stream is rewound so that parsing starts at its first byte, whatever
                // position the download left it at.
                page.Stream.Position = 0;
                var rssDocument = RssDocument.CreateFromStream(page.Stream);

                // Removing the text appended to every item keeps that shared tail out of the
                // content matching in GenerateRules.
                CleanRssItems(rssDocument);

                var contentExceptionCount = 0;
                var noIdentityExceptionCount = 0;
                // Holds items whose identity or content could not be found, together with their
                // downloaded pages, so they can be tried again once more rules exist.
                var missingNodes = new Dictionary<RssData, WebDocument>();
                // Items are handled from the highest Index downwards.
                foreach (var rssData in rssDocument.OrderByDescending(c => c.Index))
                {
                    var item = WebDocument.DownloadPage(new Uri(rssData.Link));
                    try
                    {
                        // Passing the rules found so far lets GenerateRules first search the nodes
                        // those rules already select on this page.
                        var rule = GenerateRules(rssData, item, ruleList.Rules.ToArray());
                        ruleList.Rules.Add(rule);
                        rule.SetWeight(true);
                        SetRuleWeights(ruleList);

                        itemCount--;
                    }
                    catch (NoIdentityNodeFound)
                    {
                        missingNodes.Add(rssData, item);
                        noIdentityExceptionCount++;
                    }
                    catch (NoContentException cex)
                    {
                        // MissingInRss is true when the feed item itself carried no content.
                        // Retrying with the same item would throw again, so such items are
                        // dropped.
                        if (!cex.MissingInRss) //only try again if this webpage contained the link no content
                        {
                            missingNodes.Add(rssData, item);
                            contentExceptionCount++;
                        }
                    }
                    // The counts are kept per kind of failure, so up to three of each are
                    // tolerated. A fourth of either kind aborts the whole generation.
                    if (contentExceptionCount > 3)
                        throw new Exception("To many no content exceptions");
                    if (noIdentityExceptionCount > 3)
                        throw new Exception("To many no identity node exceptions");

                    // Stops once three rules have been added.
                    if (itemCount < 0)
                    {
                        break;
                    }

                }

                // Retry phase: each skipped item is tried again against the full rule list. Any
                // exception is swallowed, so a failing retry never loses the rules already
                // gathered.
                SetRuleWeights(ruleList);
                foreach (var backup in missingNodes)
                    try
                    {
                        var rule = GenerateRules(backup.Key, backup.Value, ruleList.Rules.ToArray());
                        ruleList.Rules.Add(rule);                    
                    }
                    catch (Exception)
                    {
                    }
            }
            // The set may hold fewer than three rules when items failed or the feed was short.
            return ruleList;
        }

        protected void SetRuleWeights(RuleSet ruleSet)
        {
            foreach (var rule in ruleSet.Rules)
            {
            }
        }

        public RuleSet GenerateRuleSet3(Uri rssUri)
        {
            var ruleList = new RuleSet() { Uri = rssUri.ToString() };

            using (var page = WebDocument.DownloadPage(rssUri))
            {
                page.Stream.Position = 0;
                var rssDocument = RssDocument.CreateFromStream(page.Stream);

                foreach (var rssData in rssDocument)
                {
                    var item = WebDocument.DownloadPage(new Uri(rssData.Link));

                    var rule = GenerateRules(rssData, item);

                    break;
                }
            }

            return ruleList;
        }

        /// <summary>
        /// Reads the paths that GenerateRuleSet2 wrote to paths.xml. The relative file name
        /// resolves against the process's working directory, so the graph stage can be rerun
        /// without any downloads.
        /// </summary>
        public void ProcessRuleSet2()
        {
            var graphNodes = new Dictionary<string, GraphNode>();

            var paths = Serialization.FromFile<List<HtmlPath>>("paths.xml");

            ProcessPaths(paths, graphNodes);
        }

        /// <summary>
        /// Builds one tree per path Type, such as "Title" or "Content". Each path item becomes a
        /// child keyed by element name, so paths that share a chain of tags share nodes, and Weight
        /// counts how many paths passed through each node.
        /// </summary>
        private void ProcessPaths(List<HtmlPath> paths, Dictionary<string, GraphNode> graphNodes)
        {
            foreach (var path in paths)
            {
                GraphNode current;
                if (!graphNodes.TryGetValue(path.Type, out current))
                {
                    // A root has no HtmlPathItem, so its ToString prints only the type.
                    current = new GraphNode(null);
                    current.Type = GraphNodeType.Root;
                    graphNodes.Add(path.Type, current);
                }

                for (HtmlPathItem pathItem = path.First; pathItem != null; pathItem = pathItem.Next)
                {
                    // currentAttributes ends up as the node being extended from, in both branches.
                    // As a result, attributes of a path item are stored as Attribute children of
                    // the element's parent, next to the element node itself.
                    GraphNode currentAttributes = current;
                    //add the node
                    GraphNode node;

                    // Children are keyed by tag name alone, so the same tag with different
                    // attributes merges into one node. The attributes are counted separately
                    // below.
                    if (!current.Outputs.ContainsKey(pathItem.Name))
                    {
                        node = new GraphNode(pathItem);
                        node.Type = GraphNodeType.Node;

                        // A new node starts with Weight 1 from the GraphNode constructor, so the
                        // first path through it already counts once.
                        current.Outputs.Add(pathItem.Name, node);

                        //specify the next node to add attributes to
                        var tmp = current;
                        current = node;
                        currentAttributes = tmp;
                    }
                    else
                    {
                        //+1 for each duplicate node
                        current.Outputs[pathItem.Name].Weight += 1;
                        current = current.Outputs[pathItem.Name];
                    }

                    //add the attributes (Name + Value)
                    foreach (var attr in pathItem.Attributes)
                    {
                        // The key joins name and value with no separator; for example class="post"
                        // becomes the key "classpost". A repeat of the same pair adds 1 to Weight
                        // instead of adding a node.
                        if (!currentAttributes.Outputs.ContainsKey(attr.Name + attr.Value))
                            currentAttributes.Outputs.Add(attr.Name + attr.Value, new GraphNode(attr) { Type = GraphNodeType.Attribute });
                        else
                            currentAttributes.Outputs[attr.Name + attr.Value].Weight += 1;
                    }
                }
            }

            // The trees are reduced once all paths have been merged.
            GraphReduction(graphNodes.Values);
        }

        /// <summary>
        /// Collects title and content paths from every feed item and writes them to the same
        /// paths.xml that ProcessRuleSet2 reads, before building the graph from them in memory.
        /// </summary>
        public void GenerateRuleSet2(Uri rssUri)
        {
            var ruleList = new RuleSet() { Uri = rssUri.ToString() };
            var graphNodes = new Dictionary<string, GraphNode>();

            using (var page = WebDocument.DownloadPage(rssUri))
            {
                page.Stream.Position = 0;
                var rssDocument = RssDocument.CreateFromStream(page.Stream);

                var paths = new List<HtmlPath>();
                foreach (var rssData in rssDocument)
                {
                    // Every item page is downloaded, with no limit on the number of items.
                    var item = WebDocument.DownloadPage(new Uri(rssData.Link));

                    paths.AddRange(GetPaths(rssData, item));
                }

                Serialization.ToFile(paths, (new FileInfo("paths.xml")));

                ProcessPaths(paths, graphNodes);
            }
        }

        /// <summary>
        /// Only the direct element children of each root are reduced; deeper levels are not
        /// visited.
        /// </summary>
        public void GraphReduction(IEnumerable<GraphNode> roots)
        {
            foreach (var root in roots)
            {
                foreach (var node in root.Outputs.Values
                    .Where(c => c.Type == GraphNodeType.Node))
                {
                    var node2 = node;
                    GraphReductionAttributes(node2);
                }
            }
        }

        /// <summary>
        /// Groups the Attribute children of a node by attribute name. For each group, the values
        /// are split into one string per character to build a decision tree; for example "post12"
        /// becomes p,o,s,t,1,2. The first value's ToRegExp pattern is then checked against the
        /// others.
        /// </summary>
        public void GraphReductionAttributes(GraphNode root)
        {
            // The query is lazy and is re-evaluated on each enumeration below, reflecting the
            // Outputs dictionary at that moment.
            IEnumerable<GraphNode> nodes = root.Outputs.Values.Where(c => c.Type == GraphNodeType.Attribute);
            IEnumerable<string> distinct = nodes.Select(c => c.Item.Name).Distinct();
            foreach (var distinctName in distinct)
            {
                var currentNodes = nodes.Where(c => c.Item.Name == distinctName);

                string match = null;
                List<DataSet> data = new List<DataSet>();
                foreach (var v in currentNodes.Select(c => c.Item.Value))
                    data.Add(DataSet.Create(v.Select(c => c.ToString()).ToArray()));
                DecisionTreeNode tree = DecisionTreeNode.CreateDecisionTreeNode(data, new int[0]);
                var str = tree.ToString();

                foreach (var node in currentNodes)
                {
                    if (match == null)
                        match = ToRegExp(node.Item.Value);
                    else
                    {
                        if (!Regex.IsMatch(node.Item.Value, match))
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escapes regex metacharacters and then lets every run of digits match any number.
        /// Example: "post-123" becomes post-\d+, and "a.5" becomes a\.\d+. In the replacement
        /// string the backslash is literal, so the output really contains \d+.
        /// </summary>
        public static string ToRegExp(string value)
        {
            var escaped = Regex.Escape(value);
            var tmp = Regex.Replace(escaped, "\\d+", "\\d+");
            return tmp;
        }

        /// <summary>
        /// Returns the matched node's Value, or defaultValue when the XPath selects nothing. For
        /// element nodes XmlNode.Value is null, so this is meant for attribute and text nodes.
        /// </summary>
        private string GetNodeValue(XmlNode selectNode, string xPath, XmlNamespaceManager nsmgr, string defaultValue = null)
        {
            XmlNode xmlNode = selectNode.SelectSingleNode(xPath, nsmgr);
            if (xmlNode == null)
                return defaultValue;
            var node = xmlNode.Value;
            return node;
        }


        public static RuleSet MergeRuleSets(params RuleSet[] ruleSets)
        {
            RuleSet result = new RuleSet();

            foreach (var ruleSet in ruleSets)
            {
            }

            return result;
        }

        public static RuleSet MergeRuleSet(RuleSet a, RuleSet b)
        {
            var result = new RuleSet();

            return result;
        }

        /// <summary>
        /// Removes every script element so that script text never appears among the text nodes used
        /// for matching.
        /// </summary>
        public static void CleanHtml(HtmlDocument htmlDocument)
        {
            //remove all script nodes
            var removeNodes = htmlDocument.DocumentNode.SelectNodes("//script").ToArray();
            for (int i = 0; i < removeNodes.Length; i++)
            {
                var node = removeNodes[i];
                node.ParentNode.RemoveChild(node as HtmlNode);
            }
        }

        /// <summary>
        /// Drops HtmlNodes whose parent is head, html, script, link, a comment or style, and those
        /// whose trimmed InnerText is empty, such as whitespace between tags. Items that are not
        /// HtmlNode, for example href attributes, pass through unchanged.
        /// </summary>
        public static IHtmlBaseNode[] RemoveUnwantedNodes(IEnumerable<IHtmlBaseNode> nodeList)
        {
            List<IHtmlBaseNode> filtered = new List<IHtmlBaseNode>();
            foreach (var node in nodeList)
            {
                if (node is HtmlNode)
                {
                    var nodeName = node.InnerText.Trim();
                    if ((node as HtmlNode).ParentNode.Name == "head" || (node as HtmlNode).ParentNode.Name == "html" ||
                        (node as HtmlNode).ParentNode.Name == "script" || (node as HtmlNode).ParentNode.Name == "link" ||
                        (node as HtmlNode).ParentNode.Name == "#comment" || (node as HtmlNode).ParentNode.Name == "style")
                    {
                        continue;
                    }

                    if (String.IsNullOrEmpty(nodeName) || string.IsNullOrEmpty(nodeName.Trim()))
                    {
                        continue;
                    }
                }
                filtered.Add(node);
            }
            return filtered.ToArray();
        }

        /// <summary>
        /// Joins the decoded text of the feed HTML into one block that remembers each source node's
        /// character span. For every page text node i, it joins nodes i, i+1 and so on until the
        /// feed text length is reached, then measures edit distance. Results are returned sorted,
        /// closest first.
        /// </summary>
        protected BestMatch<TextBlock, TextBlock>[] GetMatches(string type, string content, IHtmlBaseNode[] textNodes)
        {
            var htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(content);
            // Script text is removed before the feed text is collected, so it never takes part in
            // the comparison.
            CleanHtml(htmlDocument);

            var htmlNodes = htmlDocument.DocumentNode.SelectNodes("//text()").ToArray();

            // Each AddDescription call records which character range of Content came from which
            // HtmlTextNode, which is how a match is later mapped back to page nodes.
            var titleBlock = new TextBlock("", "HtmlText");
            foreach (HtmlTextNode htmlNode in htmlNodes)
            {
                var start = titleBlock.Content.Length;
                titleBlock.Content += HttpUtility.HtmlDecode(htmlNode.Text);
                var end = titleBlock.Content.Length;

                titleBlock.AddDescription(start, end, new HtmlNodeLogicalElement(htmlNode));
            }


            var matches = new List<BestMatch<TextBlock, TextBlock>>();

            for (int i = 0; i < textNodes.Length; i++)
            {
                var nodeBlock = new TextBlock("", "HtmlText");
                for (int ii = i; ii < textNodes.Length; ii++)
                {
                    // The cast requires every entry of textNodes to be an HtmlTextNode; callers
                    // pass the result of //text() selections.
                    var txt = HttpUtility.HtmlDecode(((HtmlTextNode)textNodes[ii]).Text);
                    var start = nodeBlock.Content.Length;
                    nodeBlock.Content += txt;
                    var end = nodeBlock.Content.Length;

                    nodeBlock.AddDescription(start, end, new HtmlNodeLogicalElement((HtmlTextNode)textNodes[ii]));

                    // Once the joined text grows past the feed text, it is cut to the feed length
                    // and joining stops. Example: feed text of 50 characters and nodes of 30 and
                    // 30 give end 60, so the block is cut to 50. The last node's description still
                    // covers 30 to 60.
                    if (titleBlock.Content.Length < end)
                    {
                        nodeBlock.Content = nodeBlock.Content.Substring(0, titleBlock.Content.Length);
                        break;
                    }
                }

                if (titleBlock.Content.Length < nodeBlock.Content.Length)
                {
                    nodeBlock.Content = nodeBlock.Content.Substring(0, titleBlock.Content.Length);
                }

                // The distance cap is the larger of 20 and 10 percent of the feed text length.
                // Example: 300 characters give 30 and 100 characters give 20. Results equal to
                // int.MaxValue are discarded.
                var distance = Levenstein.ComputeDistance(titleBlock.Content, nodeBlock.Content, (int)Math.Max(20, titleBlock.Content.Length * 0.10));
                if (distance < int.MaxValue)
                {
                    var match = new BestMatch<TextBlock, TextBlock>(titleBlock, nodeBlock, distance);
                    matches.Add(match);
                }
            }


            return matches.OrderBy(c => c.Distance).ToArray();
        }

        /// <summary>
        /// Walks the sorted matches but only ever looks at the first one, since every path through
        /// the loop ends with a break. If that match's distance is within the threshold, one
        /// HtmlPath tagged with type is added for each page text node it covers.
        /// </summary>
        private static void GetPaths(double threshold, IEnumerable<BestMatch<TextBlock, TextBlock>> match,
            HtmlPathGenerator pathGenerator, ICollection<HtmlPath> paths, string type)
        {
            if (match != null)
            {
                foreach (var result in match)
                {
                    if (threshold < result.Distance)
                    {
                        break;
                    }

                    foreach (var n in result.B)
                    {
                        if (n.Element is HtmlNodeLogicalElement)
                        {
                            var node = (n.Element as HtmlNodeLogicalElement).HtmlTextNode;

                            // Each path is created from the text node itself, so it leads from the
                            // document down to that node.
                            var path = pathGenerator.Create(node, false, false);
                            path.Type = type;
                            paths.Add(path);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the title and content paths for one feed item. The generator keeps only id and
        /// class attributes in its steps.
        /// </summary>
        protected HtmlPath[] GetPaths(RssData rssData, WebDocument webDocument)
        {
            var pathGenerator = new HtmlPathGenerator { IncludeAtributeFilters = new[] { "id", "class" } };

            var htmlDocument = WebDocument.CreateHtmlDocument(webDocument);

            var paths = new List<HtmlPath>();

            // The same filtered text node array is reused for both the title search and the
            // content search.
            var htmlNodes = RemoveUnwantedNodes(htmlDocument.DocumentNode.SelectNodes("//text()").ToArray());
            BestMatch<TextBlock, TextBlock>[] match = GetMatches("Title", rssData.Title, htmlNodes);
            // The threshold is the larger of 5 and 10 percent of the title length. Example: 80
            // characters give 8, 30 characters give 5. GetMatches keeps distances up to 20 for a
            // 30-character title, but only a best distance of 5 or less yields paths.
            var threshold = Math.Max(5, rssData.Title.Length * 0.10);
            GetPaths(threshold, match,
                pathGenerator, paths, "Title");

            match = GetMatches("Content", rssData.Content, htmlNodes);
            threshold = Math.Max(5, rssData.Content.Length * 0.10);
            GetPaths(threshold, match, pathGenerator,
                     paths, "Content");

            return paths.ToArray();
        }

        /// <summary>
        /// Removes line breaks, spaces, non-breaking spaces and tabs; null or empty input gives "".
        /// Example: "Hello,\r\n  world" becomes "Hello,world". This makes the content comparison
        /// blind to how the feed and the page wrap or indent text.
        /// </summary>
        private static string CleanupString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";
            value = value.Replace("\r\n", "");
            value = value.Replace("\r", "");
            value = value.Replace("\n", "");
            value = value.Replace(" ", "");
            value = value.Replace("\u00A0", "");
            value = value.Replace("\t", "");
            return value;
        }

        /// <summary>
        /// Finds the nodes for the item's title, author and content on the page, takes their
        /// deepest common ancestor as the post container and returns a "BlogPost" rule. Its
        /// children are Identity, Title, optional Author and Content, and Content holds one Text
        /// rule per distinct content node path. Throws NoTitleException when the item has no title
        /// or none matched, NoContentException(true) when the item has no content,
        /// NoContentException(false) when no page text matched, and NoIdentityNodeFound when no
        /// identifier attribute was found.
        /// </summary>
        public Rule GenerateRules(RssData rssData, WebDocument webDocument, params Rule[] existingRules)
        {
            var pathGenerator = new HtmlPathGenerator() { IncludeAtributeFilters = new[] { "class", "notags", "id" }, ExcludeAtributeFilters = new[] { "style", "frameborder", "height", "" } };

            var htmlDocument = WebDocument.CreateHtmlDocument(webDocument);
            string doc = htmlDocument.DocumentNode.InnerText;

            // Text nodes are used for title, date, author and content matching, and href
            // attributes for link matching.
            var htmlNodes = RemoveUnwantedNodes(htmlDocument.DocumentNode.SelectNodes("//text()").ToArray());
            var linkHtmlNodes = RemoveUnwantedNodes(htmlDocument.DocumentNode.SelectNodes("//@href").ToArray());

            List<BestMatch<string, HtmlNode>> set;
            BestMatch<TextBlock, TextBlock>[] resultContent = null;
            BestMatch<string, HtmlNode>[] resultTitleMatch = null;
            BestMatch<string, HtmlNode>[] resultPubDateMatch = null;
            BestMatch<string, HtmlNode>[] resultAuthorMatch = null;
            BestMatch<string, HtmlAttribute>[] resultLinkMatch = null;

            // Every text node gets a title distance, capped at 20, computed on trimmed and
            // HTML-decoded text. An item without a title fails here before any other matching is
            // done.
            if (!string.IsNullOrEmpty(rssData.Title))
            {
                set = new List<BestMatch<string, HtmlNode>>();
                foreach (var itm in htmlNodes)
                {
                    var node = (HtmlTextNode)itm;
                    set.Add(new BestMatch<string, HtmlNode>(rssData.Title, node, Levenstein.ComputeDistance(
                                                            HttpUtility.HtmlDecode(rssData.Title.Trim()), HttpUtility.HtmlDecode(node.Text.Trim()), 20)));
                }
                resultTitleMatch = set.OrderBy(c => c.Distance).ToArray();
            }
            else
            {
                throw new NoTitleException("Rss item contains no title");
            }

            // The publication date is scored the same way as the title, but an empty date is
            // skipped instead of failing.
            if (!string.IsNullOrEmpty(rssData.PubDate))
            {
                set = new List<BestMatch<string, HtmlNode>>();
                foreach (var itm in htmlNodes)
                {
                    var node = (HtmlTextNode)itm;
                    set.Add(new BestMatch<string, HtmlNode>(rssData.PubDate, node, Levenstein.ComputeDistance(
                                                            HttpUtility.HtmlDecode(rssData.PubDate.Trim()), HttpUtility.HtmlDecode(node.Text.Trim()), 20)));
                }
                resultPubDateMatch = set.OrderBy(c => c.Distance).ToArray();
            }

            // The feed text used is Content when it is present, otherwise Summary, otherwise
            // Description.
            if (!string.IsNullOrEmpty(rssData.Content) || !string.IsNullOrEmpty(rssData.Summary) || !string.IsNullOrEmpty(rssData.Description))
            {
                var htmlDocument2 = new HtmlDocument();
                var content = rssData.Content;
                if (string.IsNullOrEmpty(content))
                    content = rssData.Summary;
                if (string.IsNullOrEmpty(content))
                    content = rssData.Description;
                htmlDocument2.LoadHtml(content);
                CleanHtml(htmlDocument2);

                if (string.IsNullOrEmpty(content))
                    throw new NoContentException(true);

                var existingNodesRemoved = new List<IHtmlBaseNode>();

                // For every earlier rule, the nodes matching its XPath on this page are collected,
                // together with the nodes its Content sub-rules select inside each of them. Text
                // below these nodes is tried as content first.
                if (existingRules != null)
                {
                    foreach (var existingRule in existingRules)
                    {
                        //remove the existing nodes
                        var existingNodes = pathGenerator.Select(htmlDocument.DocumentNode, existingRule.XPath).ToArray();
                        foreach (var root in existingNodes)
                        {
                            foreach (var existingContentRule in existingRule.Rules.Where(c => c.Type == "Content"))
                            {
                                var removeNodes = pathGenerator.Select(root.Node, existingContentRule.XPath).ToArray();
                                existingNodesRemoved.AddRange(removeNodes.Select(c => c.Node));
                            }
                            existingNodesRemoved.Add(root.Node);
                        }
                    }
                }

                // The feed text is joined with all whitespace removed, to match the cleaned page
                // text it will be compared with.
                var htmlNodes2 = htmlDocument2.DocumentNode.SelectNodes("//text()").ToArray();
                var titleBlock = new TextBlock("", "HtmlText");
                var nodes = new List<BestMatch<TextBlock, TextBlock>>();
                foreach (HtmlTextNode htmlNode in htmlNodes2)
                {
                    var start = titleBlock.Content.Length;
                    titleBlock.Content += CleanupString(HttpUtility.HtmlDecode(htmlNode.Text));
                    var end = titleBlock.Content.Length;

                    titleBlock.AddDescription(start, end, new HtmlNodeLogicalElement(htmlNode));
                }

                var doneNodes = new HashSet<IHtmlBaseNode>();
                // Keeps the page text nodes that are, or lie below, one of the collected rule
                // nodes. The walk climbs from each text node through its ancestors and compares
                // references.
                if (existingNodesRemoved.Any())
                {
                    var removedNodes = new List<IHtmlBaseNode>();
                    foreach (var htmlNode in htmlNodes)
                    {
                        var node = htmlNode;
                        while (node != null)
                        {
                            foreach (var removedNode in existingNodesRemoved)
                                if (node == removedNode)
                                {
                                    removedNodes.Add(htmlNode);
                                    node = null;
                                    break;
                                }
                            // A hit sets node to null, which ends the climb; otherwise the walk
                            // moves up to the parent.
                            node = node == null ? null : node.ParentNode;
                        }
                    }

                    int count;
                    int bestB;
                    // Each start node is marked done so the general scan below does not start from
                    // it again.
                    for (var i = 0; i < removedNodes.Count; i++)
                    {
                        doneNodes.Add(removedNodes[i]);
                        var nodeBlock = new TextBlock("", "HtmlText");

                        for (var ii = i; ii < removedNodes.Count; ii++)
                        {
                            // A run stops before the next text node that has the same parent as
                            // the start node. It also stops once its length reaches the feed text
                            // length; here the test uses <=, unlike the < in GetMatches.
                            if (removedNodes[i].ParentNode == removedNodes[ii].ParentNode && i != ii)
                            {
                                break;
                            }

                            var txt = CleanupString(HttpUtility.HtmlDecode(((HtmlTextNode)removedNodes[ii]).Text));
                            var start = nodeBlock.Content.Length;
                            nodeBlock.Content += txt;
                            var end = nodeBlock.Content.Length;
                            nodeBlock.AddDescription(start, end, new HtmlNodeLogicalElement((HtmlTextNode)removedNodes[ii]));

                            if (titleBlock.Content.Length <= end)
                            {
                                nodeBlock.Content = nodeBlock.Content.Substring(0, titleBlock.Content.Length);
                                break;
                            }
                        }

                        if (titleBlock.Content.Length < nodeBlock.Content.Length)
                        {
                            nodeBlock.Content = nodeBlock.Content.Substring(0, titleBlock.Content.Length);
                        }

                        // The cap here is 90 percent of the feed text length, with a minimum of
                        // 20. Example: 200 characters allow a distance of 180, far looser than the
                        // 10 percent used in the general scan, because these nodes already sit
                        // inside known post containers.
                        var threshold = titleBlock.Content.Length * 0.9;
                        var distance = Levenstein.ComputeDistance(titleBlock.Content, nodeBlock.Content, (int)Math.Max(20, threshold), out count, out bestB);
                        if (distance < int.MaxValue)
                        {
                            // Descriptions that start at or after bestB, the position
                            // ComputeDistance reports through its out parameter, are deleted.
                            // Example: with bestB 40 and segments starting at 0, 25, 40 and 70,
                            // the ones at 40 and 70 go, leaving only the nodes before that point.
                            foreach (var c in nodeBlock.Where(c => c.Start >= bestB).ToArray())
                            {
                                nodeBlock.Delete(c);
                            }
                            var info = new BestMatch<TextBlock, TextBlock>(titleBlock, nodeBlock, distance);
                            nodes.Add(info);
                        }
                    }
                    // When this rule-guided search finds anything, the general scan below is
                    // skipped.
                    resultContent = nodes.OrderBy(c => c.Distance).ToArray();
                }

                // General scan over all page text nodes. Starts already tried in the rule-guided
                // pass are skipped through doneNodes.Add, which returns false for nodes already
                // present.
                if (resultContent == null || resultContent.Length == 0)
                {
                    //strip existing content since we already know it it's not the content
                    for (var i = 0; i < htmlNodes.Length; i++)
                    {
                        if (!doneNodes.Add(htmlNodes[i]))
                        {
                            continue;
                        }
                        var nodeBlock = new TextBlock("", "HtmlText");
                        for (var ii = i; ii < htmlNodes.Length; ii++)
                        {
                            var txt = CleanupString(HttpUtility.HtmlDecode(((HtmlTextNode)htmlNodes[ii]).Text));
                            var start = nodeBlock.Content.Length;
                            nodeBlock.Content += txt;
                            var end = nodeBlock.Content.Length;
                            nodeBlock.AddDescription(start, end, new HtmlNodeLogicalElement((HtmlTextNode)htmlNodes[ii]));

                            if (titleBlock.Content.Length <= end)
                            {
                                nodeBlock.Content = nodeBlock.Content.Substring(0, titleBlock.Content.Length);
                                break;
                            }
                        }

                        if (titleBlock.Content.Length < nodeBlock.Content.Length)
                        {
                            nodeBlock.Content = nodeBlock.Content.Substring(0, titleBlock.Content.Length);
                        }

                        // The cap is 10 percent of the feed text length, with a minimum of 20.
                        // Example: 200 characters give 20 and 500 characters give 50.
                        var threshold = titleBlock.Content.Length * 0.1;
                        int count;
                        int bestB;
                        var distance = Levenstein.ComputeDistance(titleBlock.Content, nodeBlock.Content,
                                (int)Math.Max(20, threshold), out count, out bestB);

                        if (distance < int.MaxValue)
                        {
                            foreach (var c in nodeBlock.Where(c => c.Start >= bestB).ToArray())
                            {
                                nodeBlock.Delete(c);
                            }
                            var info = new BestMatch<TextBlock, TextBlock>(titleBlock, nodeBlock, distance);
                            nodes.Add(info);
                        }
                    }
                    resultContent = nodes.OrderBy(c => c.Distance).ToArray();
                }
            }
            else
            {
                // An item with no Content, Summary or Description fails with MissingInRss set to
                // true, which GenerateRuleSet does not retry.
                throw new NoContentException(true);
            }

            // The item link is compared with every href value, with distances capped at 20.
            if (!string.IsNullOrEmpty(rssData.Link))
            {
                var nodes = new List<BestMatch<string, HtmlAttribute>>();
                foreach (var item in linkHtmlNodes)
                {
                    var node = (HtmlAttribute)item;
                    nodes.Add(new BestMatch<string, HtmlAttribute>(rssData.Link, node, Levenstein.ComputeDistance(
                                                                   HttpUtility.HtmlDecode(rssData.Link), HttpUtility.HtmlDecode(node.Value), 20)));
                }
                resultLinkMatch = nodes.OrderBy(c => c.Distance).ToArray();
            }

            // Only text nodes within an author distance below 4 are kept. Example: "admin" against
            // "admin:" has distance 1 and is kept.
            if (!string.IsNullOrEmpty(rssData.Author))
            {
                var set2 = new List<BestMatch<string, HtmlNode>>();
                foreach (var itm in htmlNodes)
                {
                    var node = (HtmlTextNode)itm;
                    var d = Levenstein.ComputeDistance(
                        HttpUtility.HtmlDecode(rssData.Author), HttpUtility.HtmlDecode(node.Text), 20);
                    if (d < 4)
                        set2.Add(new BestMatch<string, HtmlNode>(rssData.Author, node, d));
                }
                resultAuthorMatch = set2.OrderBy(c => c.Distance).ToArray();
            }
                        
            //get possible nodes where this info can be found            
            var useNodes = new List<HtmlNode>();
            // The content nodes are the page text nodes covered by the single closest content
            // match.
            if (resultContent != null && resultContent.Length > 0)
                foreach (var node in resultContent[0].B)
                    if (node.Element is HtmlNodeLogicalElement)
                    {
                        useNodes.Add((HtmlNode)(node.Element as HtmlNodeLogicalElement).HtmlTextNode);
                    }

            // A distinct copy is taken before author and title nodes are appended to useNodes, so
            // contentNodes holds content nodes only.
            var contentNodes = new List<HtmlNode>((useNodes.Distinct()));
            // No matched page text: MissingInRss is false, so GenerateRuleSet keeps the item for
            // its retry phase.
            if (!useNodes.Any())
               throw new NoContentException(false);

            //generate xpath for content
            var basenodes = GetBaseNodes(useNodes.ToArray());
            var path = CreateXPath(basenodes.LastOrDefault());
            var absContentId = pathGenerator.Create(basenodes.LastOrDefault(), false, false);
           
            if (resultAuthorMatch != null && resultAuthorMatch.Length > 0)
            {
                if (useNodes.Count > 0)
                {
                    var p = useNodes.First().StreamPosition;
                    // Only author candidates with the best distance are kept. They are ordered by
                    // how far they are in the stream from the first content node, and candidates
                    // after it count ten times. Example: with the content at 1000, a candidate at
                    // 950 scores 50 and one at 1010 scores 100, so the earlier one wins.
                    resultAuthorMatch = resultAuthorMatch.Where(c => c.Distance == resultAuthorMatch[0].Distance).OrderBy(c => p < c.B.StreamPosition ? (c.B.StreamPosition - p) * 10 : p - c.B.StreamPosition).ToArray();
                }
                // The chosen author node joins useNodes, so the common ancestor below also covers
                // it.
                useNodes.Add(resultAuthorMatch[0].B);
            }

            if (resultTitleMatch != null && resultTitleMatch.Length > 0)
            {
                if (useNodes.Count > 0)
                {
                    var p = useNodes.First().StreamPosition;
                    // Same tie-breaking for the title. useNodes.First() is still the first content
                    // node, because additions go to the end of the list.
                    resultTitleMatch = resultTitleMatch.Where(c => c.Distance == resultTitleMatch[0].Distance).OrderBy(c => p < c.B.StreamPosition ? (c.B.StreamPosition - p) * 10 : p - c.B.StreamPosition).ToArray();
                }
                useNodes.Add(resultTitleMatch[0].B);
            }

            //now compensate for the nodes that we want to get up to the content node
            var baseNodesN = GetBaseNodes(useNodes.ToArray());
           
            var xPath = pathGenerator.Create(baseNodesN.LastOrDefault(), false, false);

            //find the identifier
            var cca = GetIdentifier(baseNodesN.LastOrDefault(), pathGenerator);

            if (cca == null)
            {
                throw new NoIdentityNodeFound();
            }

            // The identity path is made relative to the container path before both are trimmed.
            // Trimming changes the path items in place.
            var relativeIdNode = HtmlPath.RelativePath(xPath, cca);
            TrimIdentifier(relativeIdNode);

            TrimIdentifier(xPath);

            relativeIdNode.SetWeight();
            xPath.SetWeight();

            //create base rule that both title, author and content node(s) have in common (this is the part that seperates the content from other parts of the page)  
            Rule rule = new Rule(XPath: xPath, Type: "BlogPost",
                                         Rule: new Rule(XPath: relativeIdNode, Value: "text()", Type: "Identity"));

            #region Title Guess
            string pathTitle1 = "";
            // A fresh path to the container is built here, because TrimIdentifier has already
            // stripped non-id attributes from xPath.
            var relXpath = pathGenerator.Create(baseNodesN.LastOrDefault(), false, false);

            if (resultTitleMatch == null || !resultTitleMatch.Any())
                throw new NoTitleException("No title matched rss title " + rssData.Title);

            pathTitle1 = CreateXPath(resultTitleMatch[0].B, baseNodesN.LastOrDefault());
            // GetRelative leads from the container to the title node. A trailing text() step is
            // dropped because the rule's Value "text()" already selects the text.
            var relXpath3 = pathGenerator.GetRelative(relXpath, resultTitleMatch[0].B);
            if (relXpath3.PathItems.Last().Type == HtmlPathItemType.Text)
            {
                relXpath3.RemoveLast();
            }

            TrimIdentifier(relXpath3);

            relXpath3.SetWeight();
            rule.AddRule(new Rule(XPath: relXpath3, Value: "text()", Type: "Title"));


            // An author rule is only added when an author node was matched.
            if (resultAuthorMatch != null && resultAuthorMatch.Length > 0)
            {
                var relXpath4 = pathGenerator.GetRelative(relXpath, resultAuthorMatch[0].B);
                if (relXpath4.PathItems.Last().Type == HtmlPathItemType.Text)
                    relXpath4.RemoveLast();

                TrimIdentifier(relXpath4);

                rule.AddRule(new Rule(XPath: relXpath4, Value: "text()", Type: "Author"));
            }
            #endregion

            #region Content Guess
            string pathContent1 = "";
            var contentHashSet = new HashSet<string>();

            // The Content rule points from the container to the content ancestor. Each content
            // node then gets a Text rule relative to that ancestor, and contentHashSet drops paths
            // whose string form has already been added.
            var relativeId = HtmlPath.RelativePath(relXpath, absContentId);
            var contentRule = rule.AddRule(new Rule(XPath: relativeId, Type: "Content"));
            foreach (var contentNode in contentNodes)
            {
                var relXpath2 = pathGenerator.GetRelative(absContentId, contentNode);
                TrimIdentifier(relXpath2);

                if (contentHashSet.Add(relXpath2.ToString()))
                    contentRule.AddRule(new Rule(XPath: relXpath2, Value: "text()", Type: "Text"));
            }
            #endregion
            return rule;
        }

        private void TrimIdentifier(HtmlPath relIdNode)
        {
            foreach (var item in relIdNode)
            {
                if (item.Attributes.Any(c => c.Name == "id"))
                {
                    foreach (var attribute in item.Attributes.Where(c => c.Name != "id").ToArray())
                        item.Attributes.Remove(attribute);
                }
            }
            relIdNode.SetWeight();
        }

        /// <summary>
        /// Tests every attribute of current for a digit. Values that the generator splits, such as
        /// class lists, are tested part by part. Each hit adds a mapping whose path ends with an
        /// attribute step built from the matching value.
        /// </summary>
        protected static void ExtractIdentifierCandidate(HtmlNode current, HtmlPathGenerator pathGenerator, Regex regex, List<HtmlPathItemMapping> nodes)
        {
            foreach (var attribute in current.Attributes)
            {
                string[] values = null;
                if (pathGenerator.SplitAttributeValue(attribute.Name, attribute.Value, out values))
                {
                    foreach (var value in values)
                    {
                        if (regex.Match(value).Success)
                        {
                            var child = pathGenerator.Create(attribute.ParentNode, true, false);
                            child.AddLast(new HtmlPathItem { Name = attribute.Name, Type = HtmlPathItemType.Attribute, Value = HtmlPathGenerator.ToRegex(value) });
                            nodes.Add(new HtmlPathItemMapping { Attribute = attribute, Path = child, Value = value });
                        }
                    }
                }
                else
                {
                    if (regex.Match(attribute.Value).Success)
                    {
                        var child = pathGenerator.Create(attribute.ParentNode, true, false);
                        child.AddLast(new HtmlPathItem { Name = attribute.Name, Type = HtmlPathItemType.Attribute, Value = HtmlPathGenerator.ToRegex(attribute.Value) });
                        nodes.Add(new HtmlPathItemMapping { Attribute = attribute, Path = child, Value = attribute.Value });
                    }
                }

                var nameNodes = current.SelectNodes("a[@name]");
                if (nameNodes != null)
                {
                    foreach (var node in nameNodes)
                    {
                        if (node.Attributes["href"] != null)
                            continue;
                        var attr = node.Attributes["name"];
                        if (regex.Match(attr.Value).Success)
                        {
                            var child = pathGenerator.Create(node, true, false);
                            child.AddLast(new HtmlPathItem { Name = attr.Name, Type = HtmlPathItemType.Attribute, Value = HtmlPathGenerator.ToRegex(attr.Value) });
                        }
                    }
                }
            }
            // Every mapping in the shared list is reweighted, including those added by earlier
            // calls.
            foreach (var node in nodes)
            {
                node.Path.SetWeight();
            }
        }

        /// <summary>
        /// Get the xpath to the lowest possible node in the html document that contains the identifer of the passed node        
        /// </summary>
        public static HtmlPath GetIdentifier(HtmlNode node, HtmlPathGenerator pathGenerator)
        {
            // Climbs from node to just below the document node, examining each level and all its
            // siblings in both directions, and then all attributes of node's descendants. The
            // candidates are ranked in three tiers: post/postid/id values nearest in the stream,
            // then the nearest id attribute, then the nearest candidate of any kind; null is
            // returned when there are none.
            var mappings = new List<HtmlPathItemMapping>();
            var regex = new Regex(@"\d+");
            var current = node;
            // Siblings are reached again from every level of the climb, so this set keeps each
            // node from being examined twice.
            var visited = new HashSet<object>();
            while (current != null)
            {
                // The document node itself is never examined, because its ParentNode is null.
                if (current.ParentNode == null)
                {
                    break;
                }
                if (visited.Add(current))
                {
                    ExtractIdentifierCandidate(current, pathGenerator, regex, mappings);
                }

                var currentSibling = current.NextSibling;
                while (currentSibling != null)
                {
                    if (visited.Add(currentSibling))
                    {
                        ExtractIdentifierCandidate(currentSibling, pathGenerator, regex, mappings);
                    }
                    currentSibling = currentSibling.NextSibling;
                }

                var previousSibling = current.PreviousSibling;
                while (previousSibling != null)
                {
                    if (visited.Add(previousSibling))
                    {
                        ExtractIdentifierCandidate(previousSibling, pathGenerator, regex, mappings);
                    }
                    previousSibling = previousSibling.PreviousSibling;
                }

                current = current.ParentNode;
            }

            var all = node.SelectNodes(".//*/@*").ToArray();
            foreach (var item in all)
            {
                if (item is HtmlAttribute)
                {
                    var attribute = item as HtmlAttribute;

                    // Attributes that the generator does not accept are skipped for the descendant
                    // scan only; the climb above applies no such filter.
                    if (!pathGenerator.IsValid(attribute))
                    {
                        continue;
                    }

                    string[] values = null;
                    if (pathGenerator.SplitAttributeValue(attribute.Name, attribute.Value, out values))
                    {
                        foreach (var value in values)
                        {
                            if (regex.Match(value).Success)
                            {
                                var child = pathGenerator.Create(attribute.ParentNode, true, false);
                                child.AddLast(new HtmlPathItem { Name = attribute.Name, Type = HtmlPathItemType.Attribute, Value = HtmlPathGenerator.ToRegex(value) });
                                mappings.Add(new HtmlPathItemMapping { Attribute = attribute, Path = child, Value = value });
                            }
                            else
                            {
                                // A class value of "date" has no digits of its own. The element's
                                // text is used instead, as a text() step, with that text as the
                                // mapping value.
                                if (attribute.Name == "class" && value == "date")
                                {
                                    //dates are relative
                                    var child = pathGenerator.Create(attribute.ParentNode, true, false);
                                    child.AddLast(new HtmlPathItem { Type = HtmlPathItemType.Text, Name = "text()", Value = HtmlPathGenerator.ToRegex(attribute.ParentNode.InnerText) });
                                    mappings.Add(new HtmlPathItemMapping { Attribute = attribute, Path = child, Value = attribute.ParentNode.InnerText });
                                }
                            }
                        }                            
                    }
                    else if (regex.Match(attribute.Value).Success)
                    {
                        var child = pathGenerator.Create(attribute.ParentNode, true, false);
                        child.AddLast(new HtmlPathItem { Name = attribute.Name, Type = HtmlPathItemType.Attribute, Value = HtmlPathGenerator.ToRegex(attribute.Value) });
                        mappings.Add(new HtmlPathItemMapping { Attribute = attribute, Path = child, Value = attribute.Value });
                    }
                }
            }

            var ccaRessult = string.Join("\r\n", mappings.Select(c => c.Path.Path));
            // Keeps values where post, postid or id starts a word and is followed by an optional
            // hyphen and hex digits. Example: "post-42" and "postid42" match, while "video12" does
            // not, since "id" there does not start a word.
            var regex2 = new Regex(@"(\bpost|\bpostid|\bid)-?[0123456789abcdef]+", RegexOptions.IgnoreCase);
            var mappings2 = new List<HtmlPathItemMapping>();
            foreach (var mapping in mappings)
            {
                if (regex2.Match(mapping.Value).Success)
                {
                    mappings2.Add(mapping);
                }
            }

            //find nearest attribute
            var ordered = mappings2.OrderBy(c => Math.Abs(c.Attribute.StreamPosition - node.StreamPosition)).ToList();
            if (ordered.Any())
            {
                return ordered.First().Path;
            }

            if (mappings.Any(c => c.Attribute.Name == "id"))
            {
                var xx = mappings.Where(c => c.Attribute.Name == "id")
                    .OrderBy(c => Math.Abs(c.Attribute.StreamPosition - node.StreamPosition)).ToList();

                return xx.First().Path;
            }

            if (mappings.Any())
                return (mappings.OrderBy(c => Math.Abs(c.Attribute.StreamPosition - node.StreamPosition)).First()).Path;

            return null;
        }




        /// <summary>
        /// Get the lowest possible attribute in the html document that contains the identifer of the passed node        
        /// </summary>
        public static HtmlAttribute GetIdentifier(HtmlNode node)
        {
            // Variant that returns the attribute itself. It climbs ancestors without visiting
            // siblings, at each level also testing name attributes of child anchors that have no
            // href, and then scans all attributes of node's descendants. Every candidate gets
            // score 1.
            var attributes = new List<ScoredItem<HtmlAttribute>>();
            var regex = new Regex(@"\d+");
            var current = node;
            while (current != null)
            {
                if (current.ParentNode == null)
                {
                    break;
                }
                foreach (var attribute in current.Attributes)
                {
                    if (regex.Match(attribute.Value).Success)
                    {
                        attributes.Add(new ScoredItem<HtmlAttribute>(attribute, 1));
                    }
                }

                var nameNodes = current.SelectNodes("a[@name]");
                if (nameNodes != null)
                {
                    foreach (var node2 in nameNodes)
                    {
                        var item = node2;
                        if (item.Attributes["href"] != null)
                            continue;
                        if (regex.Match(item.Attributes["name"].Value).Success)
                        {
                            attributes.Add(new ScoredItem<HtmlAttribute>(item.Attributes["name"], 1));
                        }
                    }
                }

                current = current.ParentNode;
            }

            var all = node.SelectNodes(".//*/@*").ToArray();
            foreach (var item in all)
            {
                var node2 = item;
                if (node2 is HtmlAttribute)
                    if (regex.Match((node2 as HtmlAttribute).Value).Success)
                    {
                        attributes.Add(new ScoredItem<HtmlAttribute>((node2 as HtmlAttribute), 1));
                    }
            }

            var ccaRessult = string.Join("\r\n", attributes.Select(c => (c.Score + "\t" + c.Item.Name + "\t" + c.Item.Value)));
            // Unlike the path-based overload, this pattern also accepts "entry" and needs no word
            // boundary.
            var regex2 = new Regex(@"(post|postid|id|entry)-?[0123456789abcdef]+", RegexOptions.IgnoreCase);
            var mappings = new List<ScoredItem<HtmlAttribute>>();
            foreach (var mapping in attributes)
            {
                if (regex2.Match(mapping.Item.Value).Success)
                {
                    mappings.Add(mapping);
                }
            }

            //find nearest attribute
            var ordered = mappings.OrderBy(c => Math.Abs(c.Item.StreamPosition - node.StreamPosition)).ToList();
            if (ordered.Any())
            {
                return ordered.First().Item;
            }

            if (attributes.Any(c => c.Item.Name == "id"))
            {
                // Falls back to the first id attribute in collection order, which is nearest
                // ancestor first and then descendants, not the nearest by stream position.
                return attributes.First(c => c.Item.Name == "id").Item;
            }

            if (attributes.Any())
            {
                var y = attributes.FirstOrDefault();

                if (y != null)
                    return y.Item;
            }

            return null;
        }

        protected void ProcessHtmlPaths(IEnumerable<HtmlNode> nodes)
        {
            var pathGenerator = new HtmlPathGenerator();
            pathGenerator.IncludeAtributeFilters = new[] { "id", "class" };
            foreach (var node in nodes)
            {
                var path = pathGenerator.Create(node, true, false);
            }
        }

        /// <summary>
        /// Builds an absolute tag path from the top-level element down, with no positional indexes,
        /// so it selects every node of the same shape. Example: text in html/body/p gives
        /// "//html/body/p/text()"; the leading "/" is added to a result that already starts with
        /// "/".
        /// </summary>
        public static string CreateXPath(HtmlNode htmlNode)
        {
            var result = "";
            var node = htmlNode;
            while (node != null && node.ParentNode != null)
            {
                if (node is HtmlTextNode)
                {
                    result = "/text()" + result;
                }
                else
                    result = "/" + node.Name + result;

                node = node.ParentNode;
            }
            return "/" + result;
        }

        /// <summary>
        /// Builds a relative path of element names from just below root down to htmlNode, skipping
        /// text nodes and using no leading slash. Example: text in root/div/h2 gives "div/h2". If
        /// root is not an ancestor, the walk runs up to the top-level element.
        /// </summary>
        public static string CreateXPath(HtmlNode htmlNode, HtmlNode root)
        {
            var result = "";
            var node = htmlNode;
            while (node != null && node.ParentNode != null && node != root)
            {
                if (node is HtmlTextNode)
                {
                }
                else
                    result = node.Name + (string.IsNullOrEmpty(result) ? "" : "/") + result;

                node = node.ParentNode;
            }
            return result;
        }

        /// <summary>
        /// Returns the ancestor chain that all given nodes share, from the top down; its last entry
        /// is their deepest common ancestor. Example: [html,body,div,p,#text] and
        /// [html,body,div,h2,#text] give [html,body,div]. At least one node is required, and a
        /// single node yields its own full chain, itself included.
        /// </summary>
        public static HtmlNode[] GetBaseNodes(params HtmlNode[] htmlNode)
        {
            var paths = htmlNode.Select(c => ToPath(c)).ToArray();
            var common = true;
            for (var i = 0; i < paths[0].Length; i++)
            {
                for (var ii = 1; ii < paths.Length; ii++)
                    if (paths[ii].Length <= i || paths[ii][i] != paths[0][i])
                        return paths[0].Take(i).ToArray();
            }
            return paths[0];
        }

        /// <summary>
        /// Lists node's ancestors from the top-level element down to the node itself; the document
        /// node, whose ParentNode is null, is left out.
        /// </summary>
        public static HtmlNode[] ToPath(HtmlNode htmlNode)
        {
            var items = new List<HtmlNode>();
            while (htmlNode != null && htmlNode.ParentNode != null)
            {
                items.Add(htmlNode);
                htmlNode = htmlNode.ParentNode;
            }
            items.Reverse();
            return items.ToArray();
        }

        /// <summary>
        /// Root marks a per-type tree root, Node a tag step of a path, and Attribute a name and
        /// value pair hung under a node.
        /// </summary>
        public enum GraphNodeType
        {
            Root,
            Node,
            Attribute
        }

        /// <summary>
        /// Pairs an item with a score; the item is fixed at construction, while the score can be
        /// changed afterwards.
        /// </summary>
        public class ScoredItem<T>
        {
            public double Score { get; set; }

            public T Item { get; private set; }

            public ScoredItem(T item, double score)
            {
                Item = item;
                Score = score;
            }
        }

        /// <summary>
        /// Links a candidate identifier attribute to the path that selects it and to the exact
        /// value that matched. That value is either a split part of the attribute, the whole
        /// attribute value, or the element's inner text for dates.
        /// </summary>
        public class HtmlPathItemMapping
        {
            public HtmlAttribute Attribute { get; set; }
            public HtmlPath Path { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Graph vertex keyed in its parent's Outputs by tag name or by attribute name plus value.
        /// Weight starts at 1 and counts the paths that reached the vertex.
        /// </summary>
        public class GraphNode
        {
            public Dictionary<string, GraphNode> Inputs;
            public Dictionary<string, GraphNode> Outputs;

            public GraphNode(HtmlPathItem item)
            {
                Item = item;
                Weight = 1;

                Outputs = new Dictionary<string, GraphNode>();
                Inputs = new Dictionary<string, GraphNode>();
            }

            public int Weight { get; set; }
            public GraphNodeType Type { get; set; }

            public HtmlPathItem Item { get; set; }

            /// <summary>
            /// Builds a new array of the current children on each read.
            /// </summary>
            public GraphNode[] Outputs2
            {
                get
                {
                    return Outputs.Values.ToArray();
                }
            }

            public GraphNode[] Inputs2
            {
                get
                {
                    return Inputs.Values.ToArray();
                }
            }

            /// <summary>
            /// Roots print only their type. Other vertices print type, item name, item type and
            /// weight; for example a div vertex with weight 3 prints as (Node)div[...]: 3, with the
            /// item's type in the brackets.
            /// </summary>
            public override string ToString()
            {
                if (Item == null)
                    return Type.ToString();
                return "(" + Type + ")" + Item.Name + "[" + Item.Type + "]: " + Weight;
            }

            /// <summary>
            /// Recursive dump with one extra tab per level. Each child's text already ends in a
            /// line break and one more is appended, so a blank line follows every child subtree.
            /// </summary>
            public string GraphToString(string tab = "")
            {
                string result = tab + ToString() + "\r\n";
                foreach (var item in Outputs.Values)
                    result += item.GraphToString(tab + "\t") + "\r\n";
                return result;
            }
        }
    }
}
