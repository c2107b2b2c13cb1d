/*
 * Polls ping servers that publish weblog update lists as XML, picks out URLs updated since each
 * server's last run that pass the URI filters, and sends them in batches of ten to the crawler
 * system service. ProcessData is the periodic entry point: it selects enabled servers whose
 * NextExecution has passed, runs ProcessPingServer for each, records a PingServerLog and schedules
 * the next run. PingServer keeps running totals and the LastRegistration high-water mark across
 * runs, while each PingServerLog holds the counts and any error of a single run. Nothing is polled
 * until both the monitor and the individual server are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;
using BELROREN.Console.Helper;
using BELROREN.Crawler.Library.Contracts;
using BELROREN.Crawler.Library.Wrappers;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// Outcome of one run: Found and Total count that run only, and Message and StackTrace are
    /// filled only when the run threw.
    /// </summary>
    [ServiceContract]
    public class PingServerLog
    {
        public DateTime Created { [OperationContract] get; [OperationContract] set; }

        public string Message { [OperationContract] get; [OperationContract] set; }

        public string StackTrace { [OperationContract] get; [OperationContract] set; }

        public int Found { [OperationContract] get; [OperationContract] set; }

        public int Total { [OperationContract] get; [OperationContract] set; }
    }

    /// <summary>
    /// Schedule and cumulative state of one polled source; Total and TotalFound grow over every
    /// run, and LastRegistration marks the newest entry time already taken.
    /// </summary>
    [ServiceContract]
    public class PingServer
    {
        public string Name { [OperationContract] get; [OperationContract] set; }

        public int Id { [OperationContract] get; [OperationContract] set; }

        public DateTime Created { [OperationContract] get; [OperationContract] set; }

        public DateTime LastExecuted { [OperationContract] get; [OperationContract] set; }

        public DateTime NextExecution { [OperationContract] get; [OperationContract] set; }

        public TimeSpan Every { [OperationContract] get; [OperationContract] set; }

        public DateTime LastRegistration { [OperationContract] get; [OperationContract] set; }

        public bool Enabled { [OperationContract] get; [OperationContract] set; }

        public Uri Uri { [OperationContract] get; [OperationContract] set; }

        public int Total { [OperationContract] get; [OperationContract] set; }

        public int TotalFound { [OperationContract] get; [OperationContract] set; }

        public List<PingServerLog> Logs { [OperationContract] get; [OperationContract] set; }

        public PingServer()
        {
            Logs = new List<PingServerLog>();
            // Default polling period is 200 seconds (3 minutes 20 seconds); NextExecution starts
            // at DateTime.MinValue, so an enabled server is due on the first ProcessData call.
            Every = new TimeSpan(0, 0, 200);
        }
    }

    public class PingServerMonitor
    {
        public bool Enabled { get; set; }
        public List<PingServerRecord> Records { get; private set; }
        public Dictionary<string, HostDescription> HostMapping { get; set; }
        public Dictionary<string, GeneratorDescription> GeneratorCount { get; set; }
        public UriFilterManager FilterManager { get; private set; }
        public ServiceClient<ICrawlerSystemContract> SystemClient { get; set; }
        public List<PingServer> PingServers { get; set; }

        /// <summary>
        /// Ids start at 0 and rise by one per AddPingServer call.
        /// </summary>
        private int _pingServerIdGenerator = 0;

        public PingServerMonitor()
        {
            HostMapping = new Dictionary<string, HostDescription>();
            FilterManager = new UriFilterManager();
            Records = new List<PingServerRecord>();
            GeneratorCount = new Dictionary<string, GeneratorDescription>();
            SystemClient = new ServiceClient<ICrawlerSystemContract>();
            Enabled = false;
            PingServers = new List<PingServer>();
        }

        public PingServer AddPingServer(string name, string uri)
        {
            // New servers start disabled and are skipped until Enabled is set; an unparsable uri
            // string makes the Uri constructor throw before anything is added to the list.
            var pingServer = new PingServer()
                                 {
                                     Id = _pingServerIdGenerator++,
                                     Created = DateTime.Now,
                                     Enabled = false,
                                     Name = name, 
                                     Uri = new Uri(uri)
                                 };

            PingServers.Add(pingServer);

            return pingServer;
        }

        /// <summary>
        /// Returns false when the monitor is disabled or no server is due, and true once at least
        /// one due server was processed, whether or not that run succeeded.
        /// </summary>
        public bool ProcessData()
        {
            if (!Enabled)
                return false;

            var pingServers = PingServers.Where(c => c.Enabled && c.NextExecution < DateTime.Now);

            if (!pingServers.Any())
                return false;

            // The Where query is lazy and is evaluated again here, testing each server as it is
            // reached.
            foreach (var pingServer in pingServers)
            {
                var log = new PingServerLog() {Created = DateTime.Now};

                try
                {
                    ProcessPingServer(pingServer, log);
                }
                catch (Exception ex)
                {
                    log.Message = ex.Message;
                    log.StackTrace = ex.StackTrace;
                }

                pingServer.Logs.Add(log);

                pingServer.NextExecution = DateTime.Now + pingServer.Every;
            }

            return true;
        }

        public void ProcessPingServer(PingServer pingServer, PingServerLog log)
        {
            if (!pingServer.Enabled)
                return;

            pingServer.LastExecuted = DateTime.Now;

            // The resolver is cleared so external references in the XML are not fetched, and the
            // stream is rewound before loading.
            using (var page = WebDocument.DownloadPage(pingServer.Uri))
            {
                var document = new XmlDocument();
                document.XmlResolver = null;
                page.Stream.Position = 0;
                document.Load(page.Stream);

                // All entry times are offsets in seconds from this document timestamp; a missing
                // updated attribute throws here and fails the whole run.
                var documentStartDate = DateTime.Parse(document.SelectSingleNode("/weblogUpdates/@updated").Value);

                ConsoleHelper.WriteLine("Document start date: " + documentStartDate);
                ConsoleHelper.WriteLine("Last url date: " + pingServer.LastRegistration);

                var urls = new HashSet<string>();

                // Snapshot taken before the loop: entries are compared with this fixed value, so
                // raising pingServer.LastRegistration while reading does not skip later entries of
                // the same document.
                var lastRegistration = pingServer.LastRegistration;

                foreach (XmlNode node in document.SelectNodes("/weblogUpdates/weblog[@name and @url]"))
                {
                    // Counted before the freshness check, so Total includes entries skipped as old
                    // or that fail to parse.
                    pingServer.Total++;
                    log.Total++;

                    var url = "";
                    var name = "";

                    try
                    {
                        name = node.Attributes["name"].Value;
                        url = node.Attributes["url"].Value;
                        // Example: updated 12:00:00 with when="30" gives 12:00:30. A missing when
                        // attribute throws and is caught below, losing only that entry.
                        var when = documentStartDate.AddSeconds(int.Parse(node.Attributes["when"].Value));

                        if (when < lastRegistration)
                        {
                            // there is nothing new
                            continue;
                        }

                        // The high-water mark only moves forward, and only to times less than 400
                        // seconds past the local clock, so an entry stamped far in the future
                        // cannot hold back later entries.
                        if (when < DateTime.Now.AddSeconds(400) && when > pingServer.LastRegistration)
                            pingServer.LastRegistration = when;

                        if (IsValidUri(url))
                        {
                            pingServer.TotalFound++;
                            log.Found++;
                            ConsoleHelper.WriteLine("Found valid url [{2}]:{1}:{0} ", url, name, when);
                            // The set drops repeated urls, but Found is incremented per entry, so
                            // Found can exceed the number of urls sent.
                            urls.Add(url);
                        }
                    }
                    catch (Exception ex)
                    {
                        ConsoleHelper.WriteLine(ex, name + " => " + url);
                    }
                }

                if (urls.Count > 0)
                {
                    var count = urls.Count;
                    // Sends at most 10 urls per call, each over a newly created client: 23 urls
                    // give calls with 10, 10 and 3.
                    for (var n = 0; n < count; n += 10)
                    {
                        using (var system = SystemClient.Create())
                        {
                            system.RemoteObject.AddWatchPoints(null, urls.Skip(n).Take(10).ToArray(), null);                                                        
                        }
                    }
                }

                ConsoleHelper.WriteLine("Added {0} of {1} url's", log.Found, log.Total);
            }
        }

        /// <summary>
        /// False when the string is not an absolute URI the Uri constructor accepts; otherwise the
        /// filter manager decides, and with no filters defined it returns false.
        /// </summary>
        protected bool IsValidUri(string url)
        {
            Uri uri = null;

            try
            {
                uri = new Uri(url);
            }
            catch (Exception)
            {                
                return false;
            }

            return FilterManager.IsMatch(uri);
        }
    }
}
