/*
 * Tests learning rules from a feed and applying them to HTML. RuleGenerator reads the served feed
 * and returns one BlogPost rule per item. RuleProcessor then runs those rules over the downloaded
 * front page and builds an entity for each post with its title, author and content paragraphs.
 * HtmlPathGenerator is also tested on its own for how a path taken from one element's id selects
 * other elements.
 */
using System;
using System.IO;
using System.Linq;
using BELROREN.Crawler.Library;
using HtmlAgilityPack;
using Xunit;

namespace BELROREN.Tests
{
    public class RuleTests
    {
        [Fact]
        public void RulesLearnedFromTheFeedExtractEveryPostOfTheFrontPage()
        {
            using (var server = new BlogServer())
            {
                var ruleSet = new RuleGenerator().GenerateRuleSet(server.Base + "feed.xml");

                // One rule is expected for each of the three items in the feed.
                Assert.Equal(3, ruleSet.Rules.Count);
                Assert.All(ruleSet.Rules, rule => Assert.Equal("BlogPost", rule.Type));

                // As the poller applies a watch point's rules to a downloaded page.
                var processor = new RuleProcessor { Generator = new HtmlPathGenerator { IncludeAtributeFilters = new[] { "Unknown" } } };
                using (var page = WebDocument.DownloadPage(server.Base + "index.html"))
                {
                    var result = processor.ProcessHtml(WebDocument.CreateHtmlDocument(page), page.ResponseUri, ruleSet.Rules.ToArray());

                    // Root entities are keyed by the id of each post's div, one for each post on
                    // the front page.
                    Assert.Equal(new[] { "post-1", "post-2", "post-3" }, result.RootEntities.Keys.OrderBy(c => c));
                    var second = result.RootEntities["post-2"];
                    Assert.Equal("Bread that takes three days", Value(second, "Title"));
                    Assert.Equal("Tom Lund", Value(second, "Author"));
                    var content = second.SubEntities.Single(c => c.Type == "Content");
                    Assert.Equal(new[] { "A slow dough needs cold nights and patience more than any special flour.",
                                         "After the third day the crust cracked the way it should and the crumb was open and light." },
                                 content.SubEntities.Where(c => c.Type == "Text").Select(c => c.Value));
                    Assert.Equal("Ann Berg", Value(result.RootEntities["post-3"], "Author"));

                    // A post shown twice, pinned above the others, is read once and the posts after it still are.
                    page.Stream.Position = 0;
                    var text = new StreamReader(page.Stream).ReadToEnd();
                    // The text from post-1's opening div up to post-2's is copied and inserted
                    // before post-1, so post-1 appears twice in a row at the top of the page.
                    int start = text.IndexOf("<div class=\"post\" id=\"post-1\">"), end = text.IndexOf("<div class=\"post\" id=\"post-2\">");
                    var pinned = new HtmlDocument();
                    pinned.LoadHtml(text.Insert(start, text.Substring(start, end - start)));
                    result = processor.ProcessHtml(pinned, page.ResponseUri, ruleSet.Rules.ToArray());
                    Assert.Equal(new[] { "post-1", "post-2", "post-3" }, result.RootEntities.Keys.OrderBy(c => c));
                }
            }
        }

        /// <summary>
        /// Single throws unless the post has exactly one sub-entity of the given type, so each
        /// asserted field must also occur only once.
        /// </summary>
        static string Value(Entity post, string type)
        {
            return post.SubEntities.Single(c => c.Type == type).Value;
        }

        [Fact]
        public void PathOfOnePostSelectsEveryPostWhoseIdDiffersOnlyInDigits()
        {
            var one = new HtmlDocument();
            one.LoadHtml("<html><body><div id=\"post-7\"><h2>Seven</h2></div></body></html>");
            var generator = new HtmlPathGenerator { IncludeAtributeFilters = new[] { "id" } };
            // The path is built from this one div, and with the id filter the div's id becomes
            // part of the path.
            var path = generator.Create(one.DocumentNode.SelectSingleNode("//div"), false);

            var page = new HtmlDocument();
            page.LoadHtml("<html><body><div id=\"post-12\">A</div><div id=\"menu\">M</div><div id=\"post-345\">B</div></body></html>");
            var selected = generator.Select(page.DocumentNode, path).Select(c => ((HtmlNode)c.Node).InnerText);

            // post-12 and post-345 have a different number of digits than post-7 and are still
            // selected, while menu is left out.
            Assert.Equal(new[] { "A", "B" }, selected);
        }
    }
}
