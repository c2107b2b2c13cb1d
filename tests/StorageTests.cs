/*
 * Checks that the crawler's host, document and entity storages reload what they wrote, by creating
 * a second storage instance after saving, which plays the part of a restart. The constructor moves
 * Environment.CurrentDirectory into a new temporary folder and Dispose moves it back before
 * deleting the folder, so tests never share files. A last test reads processor, memory and host
 * count items from CrawlerSystem's status.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BELROREN.Crawler.Library;
using BELROREN.Crawler.Library.Core;
using Xunit;

namespace BELROREN.Tests
{
    /// <summary>
    /// The storages keep their files under Storage/ of the working folder: each test runs in a
    /// new temporary folder.
    /// </summary>
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// The working folder is process-wide, so it is restored before the temporary folder is
        /// deleted; otherwise later code would run in a folder that no longer exists.
        /// </summary>
        readonly string _oldFolder = Environment.CurrentDirectory;
        readonly string _folder = Path.Combine(Path.GetTempPath(), "crawler-" + Guid.NewGuid().ToString("N"));

        public StorageTests()
        {
            Directory.CreateDirectory(_folder);
            Environment.CurrentDirectory = _folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldFolder;
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void HostsTheirIdsAndUnknownsSurviveARestart()
        {
            var storage = new HostStorage();
            // The reloaded storage counts two hosts and lists post-1.html as an unknown of
            // blog.test, so this call registers both hosts and records the first URL.
            storage.AddWatchPoint(new Uri("http://blog.test/post-1.html"), new Uri("http://other.test/a"));
            var id = storage.GetHost(new Uri("http://blog.test/")).Description.Id;
            storage.Save();

            var restarted = new HostStorage();

            Assert.Equal(2, restarted.Count);
            var host = restarted.GetHost(new Uri("http://blog.test/"));
            Assert.Equal(id, host.Description.Id);
            Assert.Equal(new[] { "http://blog.test/post-1.html" }, host.Unknown.Select(c => c.Key));
            // Ids handed out after a reload must exceed the id already given to the other.test
            // host.
            Assert.True(restarted.NextId() > restarted.GetHost(new Uri("http://other.test/")).Description.Id);

            // A watch point takes the unknowns it matches, and one deleted stays deleted.
            var watchPoint = new SystemHostWatchPoint("http://blog.test/feed.xml", host, restarted.NextId(), SystemWatchPointType.RssBlogPost, "blog");
            watchPoint.AddLink("http://blog.test/post-1.html");
            watchPoint.RebuildRules();
            // AddWatchPoint returns the unknown links its rules now claim; after saving and
            // reloading, they are no longer unknown.
            Assert.Equal(new[] { "http://blog.test/post-1.html" }, host.AddWatchPoint(watchPoint));
            restarted.Save();
            restarted = new HostStorage();
            Assert.Empty(restarted.GetHost(new Uri("http://blog.test/")).Unknown);
            // DeleteWatchPoint returns true for an id it found, and after the next Save a fresh
            // storage shows no watch points left.
            Assert.True(restarted.DeleteWatchPoint(watchPoint.Description.Id));
            restarted.Save();
            Assert.Empty(new HostStorage().GetHost(new Uri("http://blog.test/")).WatchPoints);
        }

        [Fact]
        public void DocumentIdsGoOnAfterARestart()
        {
            var storage = new DocumentStorage();
            // Document ids start at 0 and rise by one; the reloaded storage goes on at 2 instead
            // of starting over.
            Assert.Equal(0, storage.AddDocument(Page("first"), "html", "BlogPage"));
            Assert.Equal(1, storage.AddDocument(Page("second"), "html", "BlogPage"));

            var restarted = new DocumentStorage();

            Assert.Equal(2, restarted.AddDocument(Page("third"), "html", "BlogPage"));
            // The text saved for document 1 is read back from its page.html file.
            Assert.Equal("second", Encoding.UTF8.GetString(restarted.GetFile(1, "page.html")));
        }

        [Fact]
        public void EntityIdsGoOnAfterARestart()
        {
            var storage = new EntityStorage();
            storage.AddEntity(new BlogEntity { Id = storage.NextId(), WatchPointId = 4, Value = "first" });
            storage.AddEntity(new BlogEntity { Id = storage.NextId(), WatchPointId = 4, Value = "second" });

            var restarted = new EntityStorage();

            Assert.Equal(2, restarted.NextId());
            // Entities of watch point 4 come back newest first, so "second" precedes "first".
            Assert.Equal(new[] { "second", "first" }, restarted.GetEntities(4, -1).Select(c => c.Value));
        }

        static WebDocument Page(string text)
        {
            return new WebDocument
            {
                RequestUri = new Uri("http://blog.test/"),
                Stream = new MemoryStream(Encoding.UTF8.GetBytes(text)),
                ContentType = "text/html",
                StatusCode = "OK"
            };
        }

        [Fact]
        public void StatusHasProcessorAndMemoryItems()
        {
            // Status items are keyed by name; with no saved hosts in the new folder, Host Count is
            // "0".
            var status = new CrawlerSystem().GetStatus().StatusItems.ToDictionary(c => c.Name, c => c.Value);

            // CPU usage is a whole percentage from 0 to 100, while memory sizes are a number and
            // unit, with KB allowed only for free physical memory.
            var load = int.Parse(status["CPU:Usage"]);
            Assert.InRange(load, 0, 100);
            Assert.Matches(@"^\d+(\.\d+)? (MB|GB|TB)$", status["Memory:Total Visible Memory Size"]);
            Assert.Matches(@"^\d+(\.\d+)? (KB|MB|GB|TB)$", status["Memory:Free Physical Memory"]);
            Assert.True(status.ContainsKey("Memory:Total Virtual Memroy Size"));
            Assert.True(status.ContainsKey("Memory:Free Virtual Memory"));
            Assert.Equal("0", status["Host Count"]);
        }
    }
}
