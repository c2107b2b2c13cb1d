/*
 * Downloads a page from a local BlogServer, checks that the response's URI, status, content type
 * and headers are kept with its body, and checks that the body parses into an HTML document.
 */
using System;
using System.IO;
using BELROREN.Crawler.Library;
using Xunit;

namespace BELROREN.Tests
{
    public class WebDocumentTests
    {
        [Fact]
        public void DownloadPageKeepsTheBodyAndTheResponseDetails()
        {
            using (var server = new BlogServer())
            using (var page = WebDocument.DownloadPage(server.Base + "post-2.html"))
            {
                Assert.Equal(new Uri(server.Base + "post-2.html"), page.ResponseUri);
                Assert.Equal("OK", page.StatusCode);
                Assert.Equal("text/html; charset=utf-8", page.ContentType);
                Assert.Equal("text/html; charset=utf-8", page.Headers["Content-Type"]);
                // The body is read from its start, whatever position the download left.
                page.Stream.Position = 0;
                Assert.Contains("<h2 class=\"title\"><a href=\"" + server.Base + "post-2.html\">Bread that takes three days</a></h2>",
                                new StreamReader(page.Stream).ReadToEnd());
                // Parses the same downloaded page; its first h2 holds the post's title.
                var title = WebDocument.CreateHtmlDocument(page).DocumentNode.SelectSingleNode("//h2");
                Assert.Equal("Bread that takes three days", title.InnerText);
            }
        }
    }
}
