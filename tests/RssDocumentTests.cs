/*
 * Checks RssDocument.CreateFromStream on three inputs: the test blog's RSS feed, an Atom feed
 * given inline, and an RSS text that is not well-formed XML. Parse encodes each one as UTF-8 into
 * a memory stream. The asserts show which parts of each feed fill Title, Link, LastBuildDate and
 * the item fields.
 */
using System.IO;
using System.Linq;
using System.Text;
using BELROREN.Crawler.Library;
using Xunit;

namespace BELROREN.Tests
{
    public class RssDocumentTests
    {
        static RssDocument Parse(string feed)
        {
            return RssDocument.CreateFromStream(new MemoryStream(Encoding.UTF8.GetBytes(feed)));
        }

        [Fact]
        public void RssChannelAndItemsAreRead()
        {
            // The feed file is read straight from disk and {base} is replaced with a fixed host,
            // so no server runs here; BlogServer.Folder only supplies the path.
            var feed = Parse(File.ReadAllText(Path.Combine(BlogServer.Folder, "feed.xml")).Replace("{base}", "http://blog.test/"));

            Assert.Equal("Small Blog", feed.Title);
            Assert.Equal("http://blog.test/index.html", feed.Link);
            Assert.Equal(3, feed.Items.Count);
            var first = feed.Items[0];
            Assert.Equal("Walking the old harbour road", first.Title);
            Assert.Equal("Ann Berg", first.Author);
            Assert.Equal("http://blog.test/post-1.html", first.Link);
            // PubDate keeps the feed's own text and is not parsed into a date.
            Assert.Equal("Thu, 01 May 2024 10:00:00 +0000", first.PubDate);
            // HTML in the description is reduced to its text.
            Assert.StartsWith("The harbour road was quiet this morning", first.Description);
            Assert.DoesNotContain("<p>", first.Description);
        }

        [Fact]
        public void AtomFeedAndEntriesAreRead()
        {
            var feed = Parse("<?xml version=\"1.0\"?><feed xmlns=\"http://www.w3.org/2005/Atom\"><title>Atom Blog</title>" +
                "<link rel=\"self\" href=\"http://blog.test/atom.xml\"/><link rel=\"alternate\" href=\"http://blog.test/\"/>" +
                "<updated>2024-05-02T10:00:00Z</updated>" +
                "<entry><title>Entry one</title><link rel=\"alternate\" href=\"http://blog.test/1\"/><author><name>Ann Berg</name></author>" +
                "<published>2024-05-01T10:00:00Z</published><summary>Short</summary><content>Long text</content></entry></feed>");

            Assert.Equal("Atom Blog", feed.Title);
            // Of the two links, the alternate one becomes the feed's Link and the self link to the
            // feed file is ignored.
            Assert.Equal("http://blog.test/", feed.Link);
            // The updated element of the Atom feed fills LastBuildDate, and an entry's published
            // element fills PubDate, both as raw text.
            Assert.Equal("2024-05-02T10:00:00Z", feed.LastBuildDate);
            var entry = feed.Items.Single();
            Assert.Equal("Entry one", entry.Title);
            Assert.Equal("http://blog.test/1", entry.Link);
            Assert.Equal("Ann Berg", entry.Author);
            Assert.Equal("2024-05-01T10:00:00Z", entry.PubDate);
            Assert.Equal("Short", entry.Summary);
            // An Atom entry's summary and content are kept in separate fields.
            Assert.Equal("Long text", entry.Content);
        }

        [Fact]
        public void FeedThatIsNotWellFormedIsReadThroughTheHtmlParser()
        {
            // The undeclared entity and the unclosed tag make the xml parser fail.
            var feed = Parse("<rss version=\"2.0\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><channel><title>Caf&eacute; notes</title>" +
                "<item><title>First &amp; best</title><dc:creator>Ann Berg</dc:creator><pubDate>Thu, 01 May 2024</pubDate><br></item>" +
                "<item><title>Second</title></item></channel></rss>");

            // Even through the HTML parser, the named entity and &amp; are decoded, and the
            // dc:creator element still becomes the item's Author.
            Assert.Equal("Caf\u00e9 notes", feed.Title);
            Assert.Equal(new[] { "First & best", "Second" }, feed.Items.Select(c => c.Title));
            Assert.Equal("Ann Berg", feed.Items[0].Author);
            Assert.Equal("Thu, 01 May 2024", feed.Items[0].PubDate);
        }
    }
}
