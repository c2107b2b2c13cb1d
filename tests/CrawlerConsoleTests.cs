/*
 * Drives the crawler end to end in two ways. The first hosts CrawlerSystem behind its WCF service
 * on a free loopback port and calls it through a ChannelFactory client, while the test repeats
 * processing passes against the local BlogServer. The second launches the built console program
 * under mono with piped commands and checks its output. Each test instance gets its own temporary
 * folder to use as the program's working directory. The Storage folder in the current directory is
 * removed before and after each test, so every crawl starts with no stored documents.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using BELROREN.Crawler.Library;
using BELROREN.Crawler.Library.Contracts;
using BELROREN.Crawler.Library.Core;
using BELROREN.Crawler.Library.Models;
using BELROREN.Crawler.Library.Wrappers;
using BELROREN.Search.Library.Search;
using BELROREN.WCF.Communication;
using Xunit;

namespace BELROREN.Tests
{
    /// <summary>
    /// The crawler as the console program runs it: the service hosted on 127.0.0.1, the
    /// processing loop, and the program's own commands.
    /// </summary>
    public class CrawlerConsoleTests : IDisposable
    {
        // The crawler keeps its files under Storage/ of the working folder (the test folder, where
        // Transforms/ is too); the program itself runs in a folder of its own.
        readonly string _folder = Path.Combine(Path.GetTempPath(), "crawler-" + Guid.NewGuid().ToString("N"));

        public CrawlerConsoleTests()
        {
            Directory.CreateDirectory(_folder);
            // xUnit creates a new instance for each test, so this clean-up runs before every test
            // in the class.
            if (Directory.Exists("Storage")) Directory.Delete("Storage", true);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
            if (Directory.Exists("Storage")) Directory.Delete("Storage", true);
        }

        [Fact]
        public void ABlogAddedOverTheServiceIsCrawledIntoEntities()
        {
            using (var blog = new BlogServer())
            {
                var crawler = new CrawlerSystem();
                // The same address string is used to host the service and, through RemoteEndpoint,
                // to build the client's binding, so both ends agree on scheme and port.
                var address = "http://127.0.0.1:" + RemoteEndpoint.FindPort() + "/CrawlerSystem";
                var wrapper = new CrawlerSystemWrapper(crawler, new Uri(address));
                // Initialize opens the hosted service; it is paired with UnInitialize in the
                // finally below, so the service is shut down whether or not an assertion fails.
                wrapper.Initialize();
                try
                {
                    var endpoint = new RemoteEndpoint(address);
                    var service = new ChannelFactory<ICrawlerSystemContract>(endpoint.Binding, endpoint.Address).CreateChannel();
                    var user = new UserInfo { Id = "", DisplayName = "test" };

                    // Adding the blog's front page reports the URI as New. After the crawl, the
                    // single watch point asserted below is feed.xml rather than the index.html
                    // that was added.
                    Assert.Equal(UriStates.New, service.AddWatchPoints(user, new[] { blog.Base + "index.html" }, new string[0]).Single().Value);

                    // An empty query with page size 10 is used as "everything"; 10 leaves room
                    // above the four entities expected.
                    var all = new SearchRequest { PageSize = 10, Query = "" };
                    BlogSearchResponse entities = null;
                    // The program's loop: a processing pass, then the next (here without its 10 s wait).
                    for (var pass = 0; pass < 150 && (entities == null || entities.HitTotal < 4); pass++)
                    {
                        crawler.ProcessData();
                        Thread.Sleep(400);
                        entities = service.SearchEntities(user, all);
                    }

                    // Four hits are the blog itself and its three posts; the types are sorted so
                    // the comparison does not depend on the order of the search results.
                    Assert.Equal(new[] { "Blog", "Post", "Post", "Post" }, entities.Matches.Select(c => c.Object.Type.ToString()).OrderBy(c => c));
                    var host = service.SearchHosts(user, all).Matches.Single().Object;
                    Assert.Equal("127.0.0.1", host.Name);
                    var watchPoint = service.SearchWatchPoints(user, all).Matches.Single().Object;
                    Assert.Equal(blog.Base + "feed.xml", watchPoint.Uri);
                    // The URI that was added as New now has the state Entity.
                    Assert.Equal(UriStates.Entity, service.SearchUriState(user, all).Matches.Single().Object.Value);

                    var post = service.GetEntity(user, entities.Matches.First(c => c.Object.Uri.EndsWith("post-2.html")).Object.Id);
                    Assert.Equal("Bread that takes three days", post.Elements.Single(c => c.Type == "Title").Value);
                    Assert.Equal("Tom Lund", post.Elements.Single(c => c.Type == "Author").Value);
                    // The post's document storage holds the downloaded page as page.html, and its
                    // bytes are decoded as UTF-8 to find the title.
                    var page = service.GetDocumentStorage(user, post.DocumentId).FileInfos.Single(c => c.Filename == "page.html");
                    Assert.Contains("Bread that takes three days", Encoding.UTF8.GetString(service.GetDocument(user, post.DocumentId, page.Filename)));
                    var mets = service.GetMetsDocument(user, post.Id);
                    Assert.Contains("Bread that takes three days", mets.MetsXml);
                    // An MD5 digest is 16 bytes, which is 32 characters when written as hex.
                    Assert.Equal(32, mets.MD5.Length);
                    Assert.Contains(service.GetStatus(user).StatusItems, c => c.Name == "Host Count" && c.Value == "1");

                    watchPoint.Language = "sv";
                    service.UpdateWatchPoint(user, watchPoint);
                    Assert.Equal("sv", service.GetWatchPoint(user, watchPoint.Id).Language);
                    // DeleteWatchPoint returns true for the existing id, and the search that
                    // follows confirms that no watch point is left.
                    Assert.True(service.DeleteWatchPoint(user, watchPoint.Id));
                    Assert.Equal(0, service.SearchWatchPoints(user, all).HitTotal);
                }
                finally
                {
                    wrapper.UnInitialize();
                    // Mono's WCF client leaves an ambient transaction on the thread that nothing completes; the
                    // database work of the tests after this one would run in it.
                    System.Transactions.Transaction.Current = null;
                }
            }
        }

        [Fact]
        public void TheProgramRunsItsCommandsFromPipedInputAndQuits()
        {
            var test = Path.GetDirectoryName(typeof(CrawlerConsoleTests).Assembly.Location);
            // The path goes four levels up from the test assembly folder and then into the console
            // project's bin folder, reusing the configuration folder name. For example, a test
            // assembly in root/x/bin/Debug/net48 gives
            // root/BELROREN.CrawlerSystem.ConsoleApp/bin/Debug/net48.
            var program = Path.Combine(test, "..", "..", "..", "..", "BELROREN.CrawlerSystem.ConsoleApp", "bin",
                                       Path.GetFileName(Path.GetDirectoryName(test)), "net48", "BELROREN.CrawlerSystem.ConsoleApp.exe");
            // The exe is started through mono with its full path quoted. Input and output are
            // redirected so that commands can be piped in and the output collected, and the
            // program runs in the temporary folder.
            var start = new ProcessStartInfo("mono", "\"" + Path.GetFullPath(program) + "\"")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = _folder
            };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                var output = new StringBuilder();
                // OutputDataReceived is raised on another thread, so appends take a lock. At the
                // end of the stream e.Data is null, and AppendLine then adds only a line break.
                process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                process.BeginOutputReadLine();
                // The quit protocol matches ConsoleHelper: the first q is declined with n, so
                // assembly still runs, and the second q is confirmed with y, which ends the
                // program.
                process.StandardInput.WriteLine("hostanalyzer");
                process.StandardInput.WriteLine("status");
                process.StandardInput.WriteLine("q");
                process.StandardInput.WriteLine("n");
                process.StandardInput.WriteLine("assembly");
                process.StandardInput.WriteLine("q");
                process.StandardInput.WriteLine("y");
                // The timed wait bounds the test at two minutes. The untimed WaitForExit after it
                // also waits for the asynchronous output reading to finish, which the timed
                // overload does not.
                Assert.True(process.WaitForExit(120000));
                process.WaitForExit();

                var text = output.ToString();
                Assert.Contains("[M] status - Prints the crawler system status", text);
                Assert.Contains("Queued jobs for host analyzer", text);
                Assert.Contains("Host Count: 0", text);
                Assert.Contains("Execution aborted by user: q", text);
                Assert.Contains("BELROREN.Console.Helper", text);
                Assert.Contains("Prosess terminated", text);
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
