/*
 * Checks the crawler's database layer against the test database. The EnvironmentEntities context
 * round-trips a computer and its application across separate contexts. CwDatabaseLogger writes an
 * event, and a statistic whose type path becomes a chain of parent rows. CrawlerSystemWrapper
 * records its service URI in ServiceApis once, even when started under two application ids. Each
 * test finds its rows by a fresh Guid or a free port, so rows left by earlier runs do not match.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BELROREN.Crawler.Library;
using BELROREN.Crawler.Library.Core;
using BELROREN.Crawler.Library.Models;
using BELROREN.Crawler.Library.Wrappers;
using Xunit;

namespace BELROREN.Tests
{
    /// <summary>
    /// The crawler environment on the test database (scripts/db.sh reset by scripts/test.sh).
    /// </summary>
    public class EnvironmentTests
    {
        [Fact]
        public void EnvironmentEntitiesAddQueryAndUpdate()
        {
            var guid = Guid.NewGuid();
            using (var entities = new EnvironmentEntities())
            {
                var computer = new cw_Computer { Guid = guid, Name = "first", Created = DateTime.Now };
                entities.cw_Computer.AddObject(computer);
                entities.SaveChanges();
                entities.cw_Application.AddObject(new cw_Application { ComputerId = computer.Id, Guid = Guid.NewGuid(), Path = "/tmp", Version = "1.0", Name = "app", Created = DateTime.Now, Modified = DateTime.Now });
                entities.SaveChanges();
            }
            // A new context for each step makes reads come from the database rather than from
            // objects the previous context already tracks.
            using (var entities = new EnvironmentEntities())
            {
                var computer = (from c in entities.cw_Computer where c.Guid == guid select c).First();
                // The cw_Application navigation of the computer read back must hold exactly the
                // one application added with it.
                Assert.Equal("app", computer.cw_Application.Single().Name);
                computer.Name = "renamed";
                entities.SaveChanges();
            }
            using (var entities = new EnvironmentEntities())
                Assert.Equal("renamed", entities.cw_Computer.First(c => c.Guid == guid).Name);
        }

        [Fact]
        public void DatabaseLoggerWritesEventsAndStatisticsWithTheirTypePaths()
        {
            var logger = new CwDatabaseLogger();
            var marker = Guid.NewGuid().ToString();
            // The marker is put in the event text and the type path so that the rows can be found
            // among those of other runs. Flush is called before the database is read.
            logger.AddEvent(marker, LogMessageType.Wrn, 7, this);
            // The path Test, marker, Byte becomes a chain of types. Byte is the statistic's own
            // type, its parent is marker, and marker's parent Test has no ParentId, as the asserts
            // below trace.
            logger.AddStatistics(42, 7, new[] { "Test", marker, "Byte" });
            logger.Flush();

            using (var entities = new EnvironmentEntities())
            {
                var logged = entities.cw_Event.First(c => c.Value.Contains(marker));
                Assert.Equal("Wrn", logged.cw_EventType.Value);
                Assert.Equal(7, logged.ExternalId);
                // cw_StatisticType2 is the parent of a statistic type, so this selects the
                // statistic whose type's parent is the marker.
                var statistic = entities.cw_Statistic.First(c => c.cw_StatisticType.cw_StatisticType2.Value == marker);
                Assert.Equal(42, statistic.Value);
                Assert.Equal("Byte", statistic.cw_StatisticType.Value);
                Assert.Equal("Test", statistic.cw_StatisticType.cw_StatisticType2.cw_StatisticType2.Value);
                Assert.Null(statistic.cw_StatisticType.cw_StatisticType2.cw_StatisticType2.ParentId);
            }
        }

        [Fact]
        public void WrapperRegistersItsServiceUriOnceAndUpdatesItOnTheNextStart()
        {
            var folder = Path.Combine(Path.GetTempPath(), "crawler-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var oldFolder = Environment.CurrentDirectory;
            var configuration = CwEnvironment.Instance.Configuration;
            var oldId = configuration.ApplicationId;
            var oldPath = configuration.Path;
            // The current directory and the configuration values are changed here and all restored
            // in finally, since CwEnvironment.Instance is shared with the other tests.
            Environment.CurrentDirectory = folder;
            // As auto-registration leaves them: the row is named after the program's folder.
            configuration.Path = folder;
            var uri = "http://127.0.0.1:" + BELROREN.WCF.Communication.RemoteEndpoint.FindPort() + "/CrawlerSystem";
            try
            {
                // The wrapper is started twice on the same URI, under id 1001 and then 1002; the
                // check below expects one ServiceApis row that carries the later id.
                foreach (var applicationId in new[] { 1001, 1002 })
                {
                    configuration.ApplicationId = applicationId;
                    var wrapper = new CrawlerSystemWrapper(new CrawlerSystem(), new Uri(uri));
                    wrapper.Initialize();
                    wrapper.UnInitialize();
                }
            }
            finally
            {
                configuration.ApplicationId = oldId;
                configuration.Path = oldPath;
                Environment.CurrentDirectory = oldFolder;
                Directory.Delete(folder, true);
            }

            using (var entities = new EnvironmentEntities())
            {
                // Single fails if the second start added another row for this URI instead of
                // updating the first one.
                var row = entities.ServiceApis.Where(c => c.Uri == uri).ToList().Single();
                Assert.Equal(1002, row.ApplicationId);
                // The row's name is the last part of configuration.Path, here the name of the
                // temporary folder.
                Assert.Equal(Path.GetFileName(folder), row.Name);
            }
        }
    }
}
