/*
 * Exercises the web site's MVC controllers against a live crawler. The CrawledBlog fixture
 * prepares the database with a web user tied to a freshly hosted crawler service. It then adds the
 * test blog through the watch point screen and runs crawler passes until the blog and its three
 * posts can be found. ScreenTests share that one fixture and, through the ByName orderer, run in
 * the order of their letter prefixes. Each test therefore sees the edits of the earlier ones, and
 * the last test deletes the watch point and the host. Every controller call runs inside
 * WebHost.Run, with WebRequest setting up the path, query and user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BELROREN.Crawler.Library.Core;
using BELROREN.Crawler.Library.Wrappers;
using BELROREN.CrawlerWeb2.Controllers;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;
using BELROREN.WCF.Communication;
using SqlServerStandIn;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;
using Api = BELROREN.CrawlerWeb2.CrawlerSystemApi;

namespace BELROREN.Tests
{
    // The test blog (tests/Blog) added on the web's "Add watch points" screen and crawled by the crawler's service
    // hosted on 127.0.0.1, as the console program runs it; the web user screens-user has that service as its own.
    public sealed class CrawledBlog : IDisposable
    {
        /// <summary>
        /// Connection string of the test database, used only by Run for the setup SQL.
        /// </summary>
        const string Database = "Data Source=127.0.0.1;Initial Catalog=belroren;User ID=belroren;Password=belroren";
        readonly BlogServer blog = new BlogServer();
        readonly CrawlerSystemWrapper wrapper;
        /// <summary>
        /// The Add screen's result as view name, Success and status value, recorded by the
        /// constructor before any test runs, for test A to check.
        /// </summary>
        public readonly string Added;

        public CrawledBlog()
        {
            // Stored documents from earlier runs are removed so that the crawl starts empty.
            if (Directory.Exists("Storage")) Directory.Delete("Storage", true);
            var address = "http://127.0.0.1:" + RemoteEndpoint.FindPort() + "/CrawlerSystem";
            // One batch does the setup. It removes the screens-user rows of an earlier run,
            // membership before the user it refers to. It registers this run's service address in
            // ServiceApis. It then creates screens-user with a membership row whose ServiceApiId
            // points at that ServiceApis row, which ties the web user to this crawler.
            Run("DELETE FROM aspnet_Membership WHERE UserId IN (SELECT UserId FROM aspnet_Users WHERE UserName = 'screens-user'); " +
                "DELETE FROM aspnet_Users WHERE UserName = 'screens-user'; " +
                "INSERT INTO ServiceApis (Name, Uri, CreatedDate, ModifiedDate) VALUES ('test crawler', '" + address + "', LOCALTIMESTAMP, LOCALTIMESTAMP); " +
                "INSERT INTO aspnet_Users (ApplicationId, UserId, UserName, LoweredUserName, IsAnonymous, LastActivityDate) " +
                "SELECT ApplicationId, '" + Guid.NewGuid() + "', 'screens-user', 'screens-user', false, LOCALTIMESTAMP FROM aspnet_Applications WHERE LoweredApplicationName = '/'; " +
                "INSERT INTO aspnet_Membership (ApplicationId, UserId, Password, PasswordFormat, PasswordSalt, IsApproved, IsLockedOut, " +
                "CreateDate, LastLoginDate, LastPasswordChangedDate, LastLockoutDate, FailedPasswordAttemptCount, " +
                "FailedPasswordAttemptWindowStart, FailedPasswordAnswerAttemptCount, FailedPasswordAnswerAttemptWindowStart, ServiceApiId) " +
                "SELECT u.ApplicationId, u.UserId, 'x', 0, '', true, false, LOCALTIMESTAMP, LOCALTIMESTAMP, LOCALTIMESTAMP, '1754-01-01', 0, " +
                "'1754-01-01', 0, '1754-01-01', s.Id FROM aspnet_Users u, ServiceApis s WHERE u.UserName = 'screens-user' AND s.Uri = '" + address + "'");

            var crawler = new CrawlerSystem();
            wrapper = new CrawlerSystemWrapper(crawler, new Uri(address));
            // The service is opened before any web call, since the screens reach the crawler at
            // this address through the user's ServiceApis row.
            wrapper.Initialize();

            // The blog's base URL is passed to WebHost.Run and reaches the lambda as url; the form
            // posts index.html with the tag coast.
            Added = WebHost.Run(url =>
            {
                var result = (System.Web.Mvc.ViewResult)WebRequest.Controller<WatchpointCandidateController>("/WatchpointCandidate/Add", "", "screens-user")
                    .Add(new System.Web.Mvc.FormCollection { { "Urls", url + "index.html" }, { "Tags", "coast" } });
                var model = (UriStatusResponse)result.Model;
                // For a successful add this gives "AddStatus True New", the string test A checks.
                return result.ViewName + " " + model.Success + " " + model.Status.Value;
            }, blog.Base);

            // The console program's loop: a processing pass, then the next, until the entity search shows the blog and
            // its three posts.
            for (var pass = 0; pass < 150 && WebHost.Run(_ =>
                ((Api.BlogSearchResponse)((System.Web.Mvc.ViewResult)WebRequest.Controller<EntityController>("/Entity/Search", "", "screens-user").Search((int?)null)).Model).HitTotal.ToString(), null) != "4"; pass++)
            {
                // The loop condition calls the entity search screen before each pass and compares
                // its HitTotal, as text, with 4. At most 150 passes with 400 ms sleeps, so it
                // gives up after about a minute plus processing time.
                crawler.ProcessData();
                Thread.Sleep(400);
            }
        }

        /// <summary>
        /// Runs the SQL batch as one non-query command on a connection that is opened and disposed
        /// here.
        /// </summary>
        static void Run(string sql)
        {
            using (var connection = new StandInConnection(Database))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // Shuts down the crawler service and the blog server, then removes the documents the
            // crawl stored.
            wrapper.UnInitialize();
            blog.Dispose();
            if (Directory.Exists("Storage")) Directory.Delete("Storage", true);
        }
    }

    // The screens' jobs run in name order: the last one deletes what the others look at.
    public sealed class ByName : ITestCaseOrderer
    {
        /// <summary>
        /// Sorting by method name puts A_ through F_ in order, so F, which deletes the watch point
        /// and host, runs last.
        /// </summary>
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            return testCases.OrderBy(c => c.TestMethod.Method.Name);
        }
    }

    [TestCaseOrderer("BELROREN.Tests.ByName", "BELROREN.Tests")]
    public class ScreenTests : IClassFixture<CrawledBlog>
    {
        readonly CrawledBlog blog;

        public ScreenTests(CrawledBlog blog)
        {
            this.blog = blog;
        }

        /// <summary>
        /// Returns a controller set up for the path and query as screens-user, the user tied to the
        /// fixture's crawler.
        /// </summary>
        static T Controller<T>(string path, string query = "") where T : System.Web.Mvc.Controller, new()
        {
            return WebRequest.Controller<T>(path, query, "screens-user");
        }

        /// <summary>
        /// Casts to ViewResult, so a redirect or any other result type makes the test fail here.
        /// </summary>
        static object Model(System.Web.Mvc.ActionResult result)
        {
            return ((System.Web.Mvc.ViewResult)result).Model;
        }

        [Fact]
        public void A_AddingWatchPointsSendsTheValidUrlsAndShowsTheirStates()
        {
            // The real add happened in the fixture; here only its recorded outcome is checked.
            Assert.Equal("AddStatus True New", blog.Added);
            WebHost.Run(() =>
            {
                var result = (System.Web.Mvc.ViewResult)Controller<WatchpointCandidateController>("/WatchpointCandidate/Add")
                    .Add(new System.Web.Mvc.FormCollection { { "Urls", "not a url\nhttp://127.0.0.1:1/" }, { "Tags", "" } });
                Assert.Equal(new[] { "not a url" }, ((WatchPointCollection)result.Model).ErrorUrls);
                Assert.Equal(new[] { "http://127.0.0.1:1/" }, ((WatchPointCollection)result.Model).Urls);
            });
        }

        [Fact]
        public void B_HostsAreSearchedShownAndEdited()
        {
            WebHost.Run(() =>
            {
                var hosts = (Api.HostSearchResponse)Model(Controller<HostController>("/Host/Search").Search());
                var host = hosts.Matches.Single().Object;
                Assert.Equal("127.0.0.1", host.Name);
                Assert.Contains(hosts.Facets.Single().Facets, c => c.Value == "ready");

                Assert.Equal(host.Id, ((Api.HostSearchMatch)Model(Controller<HostController>("/Host/Details").Details(host.Id))).Object.Id);
                // Edit with a form saves the changes, and the Edit that takes only an id then
                // reads the host back to check them.
                Controller<HostController>("/Host/Edit").Edit(host.Id, new System.Web.Mvc.FormCollection { { "State", "Disabled" }, { "OverrideUserAgent", "test agent" } });
                var edited = ((Api.HostSearchMatch)Model(Controller<HostController>("/Host/Edit").Edit(host.Id))).Object;
                // The form's text Disabled arrives as the enum value Disabled.
                Assert.Equal(Api.SystemHostState.Disabled, edited.State);
                Assert.Equal("test agent", edited.OverrideUserAgent);
            });
        }

        [Fact]
        public void C_WatchPointsOfAHostAreSearchedShownAndEdited()
        {
            WebHost.Run(() =>
            {
                var hostId = ((Api.HostSearchResponse)Model(Controller<HostController>("/Host/Search").Search())).Matches.Single().Object.Id;
                var found = (Api.WatchpointSearchResponse)Model(Controller<WatchPointController>("/WatchPoint/Search").Search(hostId));
                var watchPoint = found.Matches.Single().Object;
                Assert.EndsWith("/feed.xml", watchPoint.Uri);
                // The only host found has hostId, so hostId + 1 matches no host, and the empty
                // result shows that the watch point search filters by host.
                Assert.Empty(((Api.WatchpointSearchResponse)Model(Controller<WatchPointController>("/WatchPoint/Search").Search(hostId + 1))).Matches);

                Assert.Equal("Small Blog", ((Api.WatchPointDescription)Model(Controller<WatchPointController>("/WatchPoint/Details").Details(watchPoint.Id))).Name);
                // SchedulePollEvery is sent as hh:mm:ss text, so 02:00:00 reads back as two hours.
                Controller<WatchPointController>("/WatchPoint/Edit").Edit(watchPoint.Id, new System.Web.Mvc.FormCollection { { "Language", "sv" }, { "SchedulePollEvery", "02:00:00" } });
                var edited = (Api.WatchPointDescription)Model(Controller<WatchPointController>("/WatchPoint/Edit").Edit(watchPoint.Id));
                Assert.Equal("sv", edited.Language);
                Assert.Equal(TimeSpan.FromHours(2), edited.SchedulePollEvery);
            });
        }

        [Fact]
        public void D_EntitiesOfAWatchPointAreSearchedShownAndPreviewed()
        {
            WebHost.Run(() =>
            {
                // A null host id gives no host filter; the single watch point is the blog's feed.
                var watchPointId = ((Api.WatchpointSearchResponse)Model(Controller<WatchPointController>("/WatchPoint/Search").Search((int?)null))).Matches.Single().Object.Id;
                var entities = (Api.BlogSearchResponse)Model(Controller<EntityController>("/Entity/Search").Search(watchPointId));
                Assert.Equal(new[] { "Blog", "Post", "Post", "Post" }, entities.Matches.Select(c => c.Object.Type.ToString()).OrderBy(c => c));

                var id = entities.Matches.Single(c => c.Object.Uri.EndsWith("post-2.html")).Object.Id;
                var post = (Api.BlogEntity)Model(Controller<EntityController>("/Entity/Details").Details(id));
                Assert.Equal("Bread that takes three days", post.Elements.Single(c => c.Type == "Title").Value);
                // The storage is read through DocumentHelper rather than a controller, and it must
                // list the saved page.html.
                Assert.Contains(DocumentHelper.LoadStorageInfo(post.DocumentId).FileInfos, c => c.Filename == "page.html");
                Assert.Equal(id, ((Api.BlogEntity)Model(Controller<EntityController>("/Entity/Preview").Preview(id))).Id);
                Assert.Contains("Bread that takes three days", ((Api.MetsDocment)Model(Controller<EntityController>("/Entity/PreviewMets").PreviewMets(id))).MetsXml);
            });
        }

        [Fact]
        public void E_UriStatesAndTheDashboardCountShowTheBlog()
        {
            WebHost.Run(() =>
            {
                var states = (Api.UriStateSearchResponse)Model(Controller<UnkownController>("/Unkown/Search").Search());
                Assert.Equal(Api.UriStates.Entity, states.Matches.Single().Object.Value);

                // ViewHelper is called outside any controller, so a request for the site root as
                // screens-user is begun first.
                WebRequest.Begin("/", "", "screens-user");
                // Today's watch point is ready and ok: "dd.MM.yyyy,new,ready,disabled,missingrule,ok" for the last day.
                Assert.EndsWith(DateTime.Now.ToString("dd.MM.yyyy") + ",0,1,0,0,1", ViewHelper.StatisticsToString());
            });
        }

        [Fact]
        public void F_AWatchPointAndAHostAreDeleted()
        {
            WebHost.Run(() =>
            {
                var watchPoint = ((Api.WatchpointSearchResponse)Model(Controller<WatchPointController>("/WatchPoint/Search").Search((int?)null))).Matches.Single().Object;
                // Delete with an empty form removes the watch point; the search after it, with no
                // host filter, must come back empty.
                Controller<WatchPointController>("/WatchPoint/Delete").Delete(watchPoint.Id, new System.Web.Mvc.FormCollection());
                Assert.Empty(((Api.WatchpointSearchResponse)Model(Controller<WatchPointController>("/WatchPoint/Search").Search((int?)null))).Matches);

                // The host id comes from the watch point read before it was deleted, so the host
                // can still be addressed afterwards.
                Controller<HostController>("/Host/Delete").Delete(watchPoint.HostId, new System.Web.Mvc.FormCollection());
                Assert.Empty(((Api.HostSearchResponse)Model(Controller<HostController>("/Host/Search").Search())).Matches);
            });
        }
    }
}
