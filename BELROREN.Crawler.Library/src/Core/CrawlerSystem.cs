/*
 * Runs a blog crawler. Addresses arrive as unknowns or as watch points. They are classified into
 * post and comment feeds, analyzed for extraction rules, and then polled on a schedule, so that
 * blogs, posts and comments become stored and indexed entities. The constructor builds three
 * storages, four search indexes and three worker pools whose callbacks are ProcessPollWatchPoints,
 * ProcessCreateRules and ProcessUnknowns; ProcessData gives each pool a turn. ProcessUnknowns
 * creates watch points and starts analysis jobs recorded in _watchPointToJobsMapping, and
 * ProcessCreateRules copies the finished rules onto them. Polling applies those rules to each feed
 * item's page, queues unmatched pages in the address-state index, and maps every handled address
 * to an entity id so known pages are skipped later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BELROREN.Console.Helper;
using System.Diagnostics;
using HtmlAgilityPack;
using System.IO;
using System.Collections.Concurrent;
using System.Drawing;
using BELROREN.Crawler.Library.Contracts;
using System.ServiceModel;
using BELROREN.WCF.Communication;
using System.Threading;
using System.Management;
using System.Web;
using BELROREN.Search.Library.Core;

namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// One instance serves all three worker pools, so the poll, rule and unknown callbacks work
    /// against the same storages and indexes. _watchPointToJobsMapping is the one member taken
    /// under a Monitor lock, and that lock is taken where analysis jobs are added to it.
    /// </summary>
    public class CrawlerSystem
    {
        /// <summary>
        /// Maps a HostAnalyzer job id to the watch point whose feed that job analyzes.
        /// ProcessUnknowns and ResetWatchPointById add entries while holding a lock on this
        /// dictionary. ProcessCreateRules looks up a failed job here to disable the right watch
        /// point. A job id of -1 is never stored.
        /// </summary>
        Dictionary<int, SystemHostWatchPoint> _watchPointToJobsMapping = new Dictionary<int, SystemHostWatchPoint>();

        #region Construction

        /// <summary>
        /// Builds every component but starts no work. The thread counts come from the configuration
        /// keys pollthreads, rulethreads and unknownthreads, with defaults of 1, 3 and 1. The
        /// indexes only get a storage path here; Initialize is called separately to open them.
        /// </summary>
        public CrawlerSystem()
        {
            _entityStorage = new EntityStorage();
            _documentStorage = new DocumentStorage();
            _hostStorage = new HostStorage();

            _pollThreads = new WorkerThreadPool(ProcessPollWatchPoints, "Poll watchpoints")
            {
                MaxThreads = SystemConfig.ReadInt("pollthreads", 1)
            };

            _ruleThreads = new WorkerThreadPool(ProcessCreateRules, "Create Rules")
            {
                MaxThreads = SystemConfig.ReadInt("rulethreads", 3)
            };

            _unknownThreads = new WorkerThreadPool(ProcessUnknowns, "Process Unknowns")
            {
                MaxThreads = SystemConfig.ReadInt("unknownthreads", 1)
            };

            HostAnalyzer = new HostAnalyzer();

            _entitySearchEngine = new SearchEngineCore<BlogEntity>();
            _entitySearchEngine.StoragePath = "Storage/BlogentitySearchEngine";

            _hostSearchEngine = new SearchEngineCore<SystemHostDescription>();
            _hostSearchEngine.StoragePath = "Storage/HostSearchEngine";
            // Only the Name field of host descriptions gets Lucene's SimpleAnalyzer, which splits
            // text at non-letters and lowercases the pieces. Host names are therefore searchable
            // by their dot-separated parts.
            _hostSearchEngine.AddAnalyzer("Name", new Lucene.Net.Analysis.Core.SimpleAnalyzer(Lucene.Net.Util.LuceneVersion.LUCENE_48));

            _watchpointSearchEngine = new SearchEngineCore<WatchPointDescription>();
            _watchpointSearchEngine.StoragePath = "Storage/WatchpointSearchEngine";

            // Holds one UriState per address, looked up by FromUri (see GetUriState). The same
            // index serves as a work queue: Process writes Queued states here, and
            // ProcessPollWatchPoints later searches for them by EntityId and Value.
            _uriState = new SearchEngineCore<BELROREN.Crawler.Library.Contracts.UriState>();
            _uriState.StoragePath = "Storage/UriStateSearchEngine";
        }

        #endregion

        #region Instance

        /// <summary>
        /// The analyzer that runs host analysis jobs. ProcessCreateRules, ProcessUnknowns and
        /// ResetWatchPointById all reach it through this property, so a replacement set here takes
        /// effect on the next call of each.
        /// </summary>
        public HostAnalyzer HostAnalyzer
        {
            get { return _hostAnalyzer; }
            set { _hostAnalyzer = value; }
        }
        #endregion

        public SystemHostDescription[] GetHosts(string filter, int pageSize, int pageId)
        {
            return _hostStorage.GetHosts(filter, pageSize, pageId);
        }

        public WatchPointDescription[] GetWatchPoints(int hostId)
        {
            return _hostStorage.GetWatchPoints(hostId);
        }

        public WatchPointDescription GetWatchPoint(int watchpointId)
        {
            return _hostStorage.GetWatchPoint(watchpointId);
        }

        /// <summary>
        /// Indexes the host's description only when storage reports the host as newly created.
        /// Calling again for a known name returns with created false and leaves the index
        /// untouched.
        /// </summary>
        public SystemHost AddHost(string hostname, out bool created)
        {
            var host = _hostStorage.AddHost(hostname, out created);
            if (created)
                _hostSearchEngine.Add(host.Description);

            return host;
        }
        public BlogEntity GetEntity(int entityId)
        {
            return _entityStorage.GetEntity(entityId);
        }

        public BlogEntity[] GetEntities(int watchPointId, int takeCount)
        {
            return _entityStorage.GetEntities(watchPointId, takeCount);
        }

        #region Entity

        /// <summary>
        /// Only stores the entity. Every caller indexes it separately with _entitySearchEngine.Add,
        /// after assigning its links.
        /// </summary>
        protected void AddBlogEntity(BlogEntity blogEntity)
        {
            _entityStorage.AddEntity(blogEntity);
        }

        #endregion

        #region WatchPoint operations

        /// <summary>
        /// Records a UriState for each given address and registers the newly seen ones as watch
        /// points in host storage. Addresses that already have a state are not passed on to
        /// storage; their stored state is returned unchanged. The returned list holds one state per
        /// processed address in input order. The state objects in this list are the same ones
        /// updated with entity ids below, so callers see the final values.
        /// </summary>
        public List<UriState> AddWatchPoint(params Uri[] uris)
        {
            var createdUriStates = new List<UriState>();

            var urisToOwner = new Dictionary<Uri, UriState>();
            var uriCount = 0;
            var uriTotal = uris.Count();
            foreach (var uri in uris)
            {
                uriCount++;
                // urisToOwner only receives addresses whose state was created in this call. A
                // repeated address is therefore skipped only when its first occurrence was new. A
                // repeated address that already had a state is looked up again and appears twice
                // in the result.
                if (urisToOwner.ContainsKey(uri))//dublicates?
                    continue;

                 var newUriState = new UriState()
                {
                    Created = DateTime.Now,
                    FromUri = uri.AbsoluteUri,
                    Modified = DateTime.Now,
                    Value = UriStates.New
                };

				// The Get and Update times are measured only for the progress line written to the
				// console at the end of each iteration.
				var now=DateTime.Now;
                var existingUriState = GetUriState(uri.AbsoluteUri);
				var getDuration = DateTime.Now-now;
				
				now=DateTime.Now;
                // Only an address with no state is saved with the New value and kept for host
                // storage. An existing state, whatever its Value, replaces the new object in the
                // result and is not written again.
                if (existingUriState == null)
                {
                    _uriState.Update(newUriState);	
                    urisToOwner.Add(uri, newUriState);
                }
                else
                {
                    newUriState = existingUriState;
                }
                var updateDuration = DateTime.Now-now;
				
				
                createdUriStates.Add(newUriState);
				
				ConsoleHelper.WriteLine("Adding {0}/{1}, GetSpan {2}, UpdateSpan {3}",uriCount,uriTotal,getDuration,updateDuration);
            }

            // Host storage receives only the addresses created in this call. Its result lists the
            // new hosts, and two maps keyed by addresses from that same set. Because of that, the
            // urisToOwner indexer lookups below always find their key.
            var addResult = _hostStorage.AddWatchPoint(urisToOwner.Keys.ToArray());

            // Newly created hosts are indexed in one batch. Hosts that already existed are not
            // indexed again here.
            if (addResult.NewHosts.Any())
                _hostSearchEngine.Add(addResult.NewHosts.Select(c => c.Description).ToArray());

            // Both result maps are handled the same way: the state takes the entity's id and Uri,
            // moves to Entity and is written back to the index. An address missing from both maps
            // keeps its New state, and New is what the caller sees.
            foreach (var entityHost in addResult.EntityExists)
            {
                 urisToOwner[entityHost.Key].EntityId = entityHost.Value.Id;
                urisToOwner[entityHost.Key].Modified = DateTime.Now;
                urisToOwner[entityHost.Key].ToUri=entityHost.Value.Uri;
                urisToOwner[entityHost.Key].Value = UriStates.Entity;
                 _uriState.Update(urisToOwner[entityHost.Key]);


            }

            foreach (var watchpoint in addResult.Entity)
            {
                urisToOwner[watchpoint.Key].EntityId = watchpoint.Value.Id;
                urisToOwner[watchpoint.Key].Modified = DateTime.Now;
                urisToOwner[watchpoint.Key].ToUri = watchpoint.Value.Uri;
                urisToOwner[watchpoint.Key].Value = UriStates.Entity;
                 _uriState.Update(urisToOwner[watchpoint.Key]);
            }

            return createdUriStates;
        }

        #endregion

        #region Operations

        /// <summary>
        /// Opens the four search indexes in the same order that UnInitialize closes them. The
        /// storages and worker pools are used as the constructor left them.
        /// </summary>
        public void Initialize()
        {
            _entitySearchEngine.Initialize();
            _watchpointSearchEngine.Initialize();
            _hostSearchEngine.Initialize();
            _uriState.Initialize();

          }

        /// <summary>
        /// Saves host storage first, then closes each index inside its own try block. A failure in
        /// one step is logged, and the remaining steps still run. Entity and document storage are
        /// not saved here.
        /// </summary>
        public void UnInitialize()
        {
            try
            {
                _hostStorage.Save();
            }
            catch (Exception exc)
            {
                CwEnvironment.Instance.Logger.AddEvent(exc, null, LogMessageType.Err, null, this);
            }

            try
            {
                _entitySearchEngine.Uninitialize();
            }
            catch (Exception exc)
            {
                CwEnvironment.Instance.Logger.AddEvent(exc, null, LogMessageType.Err, null, this);
            }

            try
            {
                _watchpointSearchEngine.Uninitialize();
            }
            catch (Exception exc)
            {
                CwEnvironment.Instance.Logger.AddEvent(exc, null, LogMessageType.Err, null, this);
            }

            try
            {
                _hostSearchEngine.Uninitialize();
            }
            catch (Exception exc)
            {
                CwEnvironment.Instance.Logger.AddEvent(exc, null, LogMessageType.Err, null, this);
            }

            try
            {
                _uriState.Uninitialize();
            }
            catch (Exception exc)
            {
                CwEnvironment.Instance.Logger.AddEvent(exc, null, LogMessageType.Err, null, this);
            }
        }
        /// <summary>
        /// Gives the poll, rule and unknown pools a turn in that order, then host storage. The
        /// method returns false on every call.
        /// </summary>
        public bool ProcessData()
        {
            var result = false;

            _pollThreads.ProcessData();
            _ruleThreads.ProcessData();
            _unknownThreads.ProcessData();
            _hostStorage.ProcessData();

            return result;
        }

        #endregion

        #region Threads

        /// <summary>
        /// Lets the analyzer advance, then takes at most one processed job per call. A finished job
        /// carries rule sets keyed by address. Each address is matched against its host's watch
        /// points twice, once as a post feed (Uri) and once as a comment feed (CommentUri), so one
        /// rule set can fill both Rules and CommentRules. A failed job disables the watch point
        /// recorded for its job id. Exceptions are only written to the console, so the pool
        /// callback always returns normally.
        /// </summary>
        protected void ProcessCreateRules()
        {
            try
            {

                var processResult = HostAnalyzer.ProcessData();
                var jobResult = HostAnalyzer.DequeueProcessedItem();
                
                if (jobResult != null)
                {
                    if (jobResult.State == HostAnalyzerJobState.Finished)
                    {
                        foreach (var ruleSet in jobResult.Result)
                        {
                            // GetHost(string) builds a Uri from the key. A key that is not an
                            // absolute address throws, and the rule sets after it in this job are
                            // not applied.
                            var host = GetHost(ruleSet.Key);
                            if (host != null)
                            {
                                var watchpoint = host.WatchPoints.FirstOrDefault(c => c.Description.Uri == ruleSet.Key);
                                if (watchpoint != null)
                                {
                                    // ToArray gives the watch point its own rules array, separate
                                    // from the job result. Ready replaces New, or whatever state
                                    // the watch point had, and the updated description is written
                                    // to the index.
                                    watchpoint.Rules = ruleSet.Value.Rules.ToArray();
                                    watchpoint.Description.State = SystemWatchPointState.Ready;
                                    _watchpointSearchEngine.Update(watchpoint.Description);

                                    CwEnvironment.Instance.Logger.AddStatistics((long)jobResult.Elapsed.TotalMilliseconds, watchpoint.Description.Id, "HostAnalyzer", "Elapsed", "Post");
                                }

                                watchpoint = host.WatchPoints.FirstOrDefault(c => c.Description.CommentUri == ruleSet.Key);
                                if (watchpoint != null)
                                {
                                    watchpoint.CommentRules = ruleSet.Value.Rules.ToArray();
                                    watchpoint.Description.State = SystemWatchPointState.Ready;
                                    _watchpointSearchEngine.Update(watchpoint.Description);

                                    CwEnvironment.Instance.Logger.AddStatistics((long)jobResult.Elapsed.TotalMilliseconds, watchpoint.Description.Id, "HostAnalyzer", "Elapsed", "Comment");
                                }
                            }
                            

                        }
                        processResult = true;
                    }
                    else if (jobResult.State == HostAnalyzerJobState.Failed)
                    {
                        ConsoleHelper.WriteLine(ConsoleColor.Red, "Failed to analyze " + string.Join(", ", jobResult.Uris.Where(c => c != null).Select(c => c.ToString())));
                        SystemHostWatchPoint watchpoint;

                        // Only jobs started by ProcessUnknowns or ResetWatchPointById are in the
                        // mapping. A failed job with no entry is only reported on the console.
                        if (_watchPointToJobsMapping.TryGetValue(jobResult.HostAnalyzeJobId, out watchpoint))
                        {
                            watchpoint.Description.State = SystemWatchPointState.Disabled;
                            // The message and the stack trace are joined with CRLF, so both show
                            // up in the watch point's last message. ResetWatchPointById and
                            // UpdateWatchPoint are the methods here that can set a new state
                            // again.
                            watchpoint.Description.LastExecutionMessage = jobResult.ExceptionMessage + "\r\n" + jobResult.ExceptionStacktrace;
                            watchpoint.Description.LastExceptionType = jobResult.ExceptionType;

                            _watchpointSearchEngine.Update(watchpoint.Description);

                            CwEnvironment.Instance.Logger.AddStatistics((long)jobResult.Elapsed.TotalMilliseconds, watchpoint.Description.Id, "HostAnalyzer", "Elapsed", "Failed");
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                ConsoleHelper.WriteLine(exc);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Both overloads resolve the host through host storage. The string overload throws
        /// UriFormatException for text that is not an absolute address.
        /// </summary>
        public SystemHost GetHost(string uri)
        {
            return GetHost(new Uri(uri));
        }
        public SystemHost GetHost(Uri uri)
        {
            return _hostStorage.GetHost(uri);
        }
        /// <summary>
        /// Polls every watch point that host storage reports as due. Each watch point runs three
        /// phases in order, each with its own error handler: the post feed (items to pages to
        /// entities), the queue of pages that earlier matched no rule, and the comment feed. A
        /// failed phase appends a line to LastExecutionMessage, and the next phase still runs.
        /// Whatever happens, PollCount grows by the number of productive pages and NextPoll moves
        /// one SchedulePollEvery ahead.
        /// </summary>
        protected void ProcessPollWatchPoints()
        {
            try
            {
                var processSystemHostWatchPoints = _hostStorage.DueForPoll();
                ConsoleHelper.WriteLine("Found {0} watchpoints to poll", processSystemHostWatchPoints.Count());


                foreach (var processSystemHostWatchPoint in processSystemHostWatchPoints)
                {
                    // A fresh processor is made for each watch point, and the attribute filter
                    // Unknown is passed to HtmlPathGenerator as is. Process builds its own
                    // processor with the same settings, so queued pages and feed pages are matched
                    // alike.
                    var rulesProcessor = new RuleProcessor();
                    rulesProcessor.Generator = new HtmlPathGenerator();
                    rulesProcessor.Generator.IncludeAtributeFilters = new string[] { "Unknown" };
                    // LastPollCount counts the pages that yielded entities in this poll; it is
                    // added to PollCount at the end. While PollCount is still 0, meaning no
                    // earlier poll yielded an entity page, the known-link checks below never skip
                    // an item.
                    processSystemHostWatchPoint.Description.LastPollCount = 0;

                    try
                    {
                        // Cleared so that the appends below start from null. C# string
                        // concatenation treats null as empty, so the first error line has nothing
                        // in front of it.
                        processSystemHostWatchPoint.Description.LastExecutionMessage = null;
                        processSystemHostWatchPoint.Description.LastExceptionType = null;

                        var watchPointStopwatch = Stopwatch.StartNew();


                        try
                        {
                        // The same stopwatch measures the feed download (RssPost), the post phase
                        // (Posts) and the whole poll (Total). The later two figures therefore
                        // include the feed download time.
                        using (var webDocument = WebDocument.DownloadPage(processSystemHostWatchPoint.Description.Uri))
                        {
                            CwEnvironment.Instance.Logger.AddStatistics(watchPointStopwatch.ElapsedMilliseconds,
                            processSystemHostWatchPoint.Description.Id,
                            "PollWatchPoint", "Elapsed", "RssPost", "ms");


                            // Every stream from DownloadPage is rewound to 0 before it is parsed
                            // or stored, here and throughout this file.
                            webDocument.Stream.Position = 0;
                            var rssDocument = RssDocument.CreateFromStream(webDocument.Stream);
                            processSystemHostWatchPoint.Description.Language = rssDocument.Language;
                            processSystemHostWatchPoint.Description.Generator = rssDocument.Generator;

                            // An empty feed description does not overwrite a description set
                            // earlier, such as the meta description that ProcessUnknowns took from
                            // the page.
                            if (!string.IsNullOrEmpty(rssDocument.Description))
                                processSystemHostWatchPoint.Description.Description = rssDocument.Description;

                            try
                            {
                                // ProcessBlog builds the Blog entity once per watch point and maps
                                // HostUri to that entity's id; the posts below read that mapping
                                // to find their parent. Its failures are printed and do not stop
                                // the post phase.
                                ProcessBlog(processSystemHostWatchPoint);
                            }
                            catch (Exception exc)
                            {
                                ConsoleHelper.WriteLine(exc);
                            }

                            // Items are processed in descending Index order. AddLink returning
                            // false marks an address already recorded on the watch point. Once the
                            // watch point has had a productive poll, such items are skipped, so a
                            // post page that is already linked is not fetched again.
                            foreach (var rssItem in rssDocument.OrderByDescending(c => c.Index))
                            {
                                if (!processSystemHostWatchPoint.AddLink(rssItem.Link) && processSystemHostWatchPoint.Description.PollCount != 0)
                                    continue;

                                // new Uri throws on a relative or malformed item link. That
                                // exception ends the whole post phase for this watch point in the
                                // catch below, and the remaining items are not processed.
                                var pageUri = new Uri(rssItem.Link);

                                // The page is checked again under its final ResponseUri. A feed
                                // link that redirects to an address already recorded is skipped as
                                // well.
                                using (var pageDocument = WebDocument.DownloadPage(pageUri))
                                {
                                    //Check to see if you got redirected
                                    if (!processSystemHostWatchPoint.AddLink(pageDocument.ResponseUri.ToString()) && processSystemHostWatchPoint.Description.PollCount != 0)
                                        continue;
                                    // Stays null until the first match below stores the page. A
                                    // page is therefore written to document storage at most once.
                                    int? pageDocumentId = null;

                                    var pageHtmlDocument = WebDocument.CreateHtmlDocument(pageDocument);

                                    // Collects every image and anchor on the whole page, keyed by
                                    // the lower-cased absolute address. These become link elements
                                    // of each entity found on the page.
                                    var foundLinkValues = new Dictionary<string, BlogElementLink>();

                                    //Check to see if the canonical uri is a part of the map
                                    var canonicalUris = pageHtmlDocument.DocumentNode.SelectNodes("//link[@rel='canonical' and @href]/@href");

                                    // Each canonical address is resolved against HostUri; if that
                                    // throws, the raw attribute text is checked instead. If any
                                    // canonical address is already recorded, the page is skipped,
                                    // which catches a post reached under a second address.
                                    // Canonical addresses checked before the known one have been
                                    // recorded by AddLink.
                                    if (canonicalUris != null)
                                    {
                                        var foundCanonical = false;
                                        foreach (var canonicalUri in canonicalUris)
                                        {
                                            var canonicalUriString = canonicalUri as HtmlAttribute;
                                            if (canonicalUriString is HtmlAttribute)
                                            {
                                                var uriString = (canonicalUriString as HtmlAttribute).Value;
                                                //Resolve relative canonical uris against the host uri
                                                try
                                                {
                                                    uriString = new Uri(new Uri(processSystemHostWatchPoint.Description.HostUri), uriString).AbsoluteUri;
                                                }
                                                catch (Exception)
                                                {
                                                }

                                                //Check to see if the canonical uri is found
                                                if (!processSystemHostWatchPoint.AddLink(uriString) && processSystemHostWatchPoint.Description.PollCount != 0)
                                                {
                                                    foundCanonical = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (foundCanonical)
                                            continue;
                                    }

                                    //Locate all images
                                    ToBlogElementLinks(pageHtmlDocument.DocumentNode.SelectNodes("//img"), foundLinkValues, pageDocument.ResponseUri);

                                    //Locate all a
                                    ToBlogElementLinks(pageHtmlDocument.DocumentNode.SelectNodes("//a"),
                                        foundLinkValues, pageDocument.ResponseUri);

                                    // Rules are applied with the feed address as the base.
                                    // RootEntities maps an entity identifier to its Entity;
                                    // ToBlogEntity uses the key as EntityIdentifier and the value
                                    // for the content.
                                    var result = rulesProcessor.ProcessHtml(pageHtmlDocument, processSystemHostWatchPoint.Description.Uri, processSystemHostWatchPoint.Rules);
                                    
                                    //No rule
                                    if (!result.RootEntities.Any())
                                    {
                                        // When no rule matches, one rule is generated from this
                                        // feed item and page. It is appended to the watch point's
                                        // rules, and the page is tried once more.
                                        ConsoleHelper.WriteLine(ConsoleColor.Yellow, "No rule matched, createing a new rule from {0}", rssItem.Link);

                                        var rulesGenerator = new RuleGenerator();
                                        var createRuleStopWatch = Stopwatch.StartNew();

                                        // An empty array is passed as the existing rules, so the
                                        // generator works only from the item and the page.
                                        var rule = rulesGenerator.GenerateRules(rssItem, pageDocument, new Rule[0]);

                                        CwEnvironment.Instance.Logger.AddStatistics(createRuleStopWatch.ElapsedMilliseconds,
                                                        processSystemHostWatchPoint.Description.Id,
                                                        "PollWatchPoint", "RuleGenerator", "Elapsed", "ms");


                                        var newRules = processSystemHostWatchPoint.Rules.ToList();
                                        newRules.Add(rule);

                                        processSystemHostWatchPoint.Rules = newRules.ToArray();

                                        result = rulesProcessor.ProcessHtml(pageHtmlDocument, processSystemHostWatchPoint.Description.Uri, processSystemHostWatchPoint.Rules);

                                        if (result.RootEntities.Any())
                                        {
                                            ConsoleHelper.WriteLine(ConsoleColor.Yellow, "Rule matched, and content found {0}", result.RootEntities.Count);
                                        }
                                        else
                                        {
                                            ConsoleHelper.WriteLine(ConsoleColor.Red, "Rule created, but no match found at {0}", rssItem.Link);
                                            // If even the generated rule matches nothing, the
                                            // watch point becomes MissingRule. The break leaves
                                            // the item loop, so later items wait for the next
                                            // poll. The generated rule stays appended.
                                            processSystemHostWatchPoint.Description.State = SystemWatchPointState.MissingRule;
                                            break;
                                        }
                                    }


                                    // Reached either with an original match or after the generated
                                    // rule matched.
                                    if (result.RootEntities.Any())
                                    {
                                        if (!pageDocumentId.HasValue)
                                        {
                                            pageDocument.Stream.Position = 0;
                                            pageDocumentId = _documentStorage.AddDocument(pageDocument, "html", "BlogPostPage");
                                        }
                                       
                                        // ContentType and Encoding are taken from the feed
                                        // download, not from the post page. Process, by contrast,
                                        // takes them from the page it downloads itself.
                                        processSystemHostWatchPoint.Description.ContentType = webDocument.ContentType;
                                        if (webDocument.Encoding != null)
                                        processSystemHostWatchPoint.Description.Encoding = webDocument.Encoding.ToString();
                                        // Feed fields fill in Generator, Title, Author, Published
                                        // and Language only where the rules did not extract them.
                                        JoinRssWithEntityData(result, rssItem);

                                        // Returns only the root entities that carry an identity
                                        // value, already built with their elements. Their images
                                        // are already appended to the page document.
                                        var blogResults = ToBlogEntity(pageDocument, result, foundLinkValues.Values,
                                           processSystemHostWatchPoint.Description,
                                            processSystemHostWatchPoint.Owner.Description,
                                            pageDocumentId.Value);

                                        if (blogResults != null)
                                            ConsoleHelper.WriteLine("Found {0} blog entities from {1}", blogResults.Count(), rssItem.Link);

                                        foreach (var blogResult in blogResults)
                                        {
                                            // The watch point's HostUri maps to the Blog entity id
                                            // set by ProcessBlog. When that mapping exists, every
                                            // post from the page becomes a child of that Blog
                                            // entity.
                                            var parentUri = processSystemHostWatchPoint.GetLinkValue(processSystemHostWatchPoint.Description.HostUri);
                                            if (parentUri.HasValue)
                                            {
                                                blogResult.ParentId = parentUri;
                                                blogResult.ParentUri = processSystemHostWatchPoint.Description.HostUri;
                                            }

                                            blogResult.WatchPointId = processSystemHostWatchPoint.Description.Id;

                                              // Each entity is stored first, then its links are
                                              // mapped, then it is indexed. An exception in
                                              // between leaves an entity that is stored but not
                                              // indexed.
                                              AddBlogEntity(blogResult);

                                            // The item link, the final address and each canonical
                                            // address all map to the entity id. Any of them then
                                            // counts as known on later polls, and the comment
                                            // phase can resolve a parent from them through
                                            // GetLinkValue.
                                            processSystemHostWatchPoint.AssignValueToLink(rssItem.Link, blogResult.Id);
                                            processSystemHostWatchPoint.AssignValueToLink(pageDocument.ResponseUri.ToString(), blogResult.Id);

                                            //Canonical
                                            if (canonicalUris != null)
                                            {
                                                foreach (var canonicalUri in canonicalUris)
                                                {
                                                    var canonicalUriNode = canonicalUri as HtmlAttribute;
                                                    if (canonicalUriNode is HtmlAttribute)
                                                    {
                                                        try
                                                        {
                                                            var absoluteUri = new Uri(new Uri(processSystemHostWatchPoint.Description.HostUri), (canonicalUriNode as HtmlAttribute).Value);
                                                            processSystemHostWatchPoint.AssignValueToLink(absoluteUri.AbsoluteUri, blogResult.Id);
                                                        }
                                                        catch (Exception exc)
                                                        {
                                                        }

                                                    }
                                                }

                                            }

                                            _entitySearchEngine.Add(blogResult);
                                        }
                                        // Counted once per page that yielded entities, not once
                                        // per entity.
                                        processSystemHostWatchPoint.Description.LastPollCount += 1;
                                    }
                                }


                            }
                            CwEnvironment.Instance.Logger.AddStatistics(watchPointStopwatch.ElapsedMilliseconds,
                            processSystemHostWatchPoint.Description.Id,
                            "PollWatchPoint", "Elapsed", "Posts", "ms");

                        }
                        }
                        catch (Exception exc)
                        {
                            // The error is recorded, but the watch point is not disabled; the
                            // queue and comment phases still run.
                            processSystemHostWatchPoint.Description.LastExceptionType = exc.GetType().Name;
                            processSystemHostWatchPoint.Description.LastExecutionMessage += "Post Error" + exc.Message + "\r\n";
                            CwEnvironment.Instance.Logger.AddEvent(exc, "Post Error", LogMessageType.Err, processSystemHostWatchPoint.Description.Id, this);
                        }


                        try
                        {
                            // Fetches up to 100 Queued states for this watch point, oldest Created
                            // first. For watch point id 42 the query reads EntityId:42 AND
                            // Value:Queued. Process stores the watch point id in EntityId of these
                            // states, and that is what ties the queue to a watch point.
                            var queuedUriStates = _uriState.Search(new BELROREN.Search.Library.Search.SearchRequest()
                            {
                                Created = DateTime.Now,
                                PageSize = 100,
                                SortOrder = new BELROREN.Search.Library.Search.Sort()
                                {
                                     Field = "Created",
                                    OrderBy = BELROREN.Search.Library.Search.SortOrderTypes.Ascending,
                                    SortType = BELROREN.Search.Library.Search.SortTypes.Date
                                },
                                Query = string.Format("EntityId:{0} AND Value:{1}", processSystemHostWatchPoint.Description.Id, UriStates.Queued.ToString())
                            });

                            // Process runs with the watch point's current rules, including any
                            // rule generated in the post phase above. A page queued on an earlier
                            // poll can therefore match now.
                            foreach (var queuedUriState in queuedUriStates.Matches)
                            {
                                try
                                {
                                    BlogEntity[] results;
                                    // A page that still matches no rule keeps the new Queued state
                                    // that Process has written for it, for the next retry. Any
                                    // other page is marked Finished; an address already known
                                    // gives no entities.
                                    if (Process(new Uri(queuedUriState.Object.FromUri), processSystemHostWatchPoint, out results) == ProcessUriStates.GenerateNewRule)
                                        continue;
                                    queuedUriState.Object.Value = UriStates.Finished;
                                    queuedUriState.Object.Message = string.Format("Found {0} entities", results == null ? 0 : results.Count());
                                    queuedUriState.Object.Modified = DateTime.Now;
                                    _uriState.Update( queuedUriState.Object);
                                }
                                catch (Exception exc)
                                {
                                    CwEnvironment.Instance.Logger.AddEvent(exc, "Post Queue Error: " + queuedUriState.Object.FromUri, LogMessageType.Err, processSystemHostWatchPoint.Description.Id, this);
                                    // A page marked Failed no longer matches the Queued query, so
                                    // later polls do not retry it.
                                    queuedUriState.Object.Value = UriStates.Failed;
                                    queuedUriState.Object.Modified = DateTime.Now;
                                    queuedUriState.Object.Message = exc.Message;

                                    _uriState.Update(queuedUriState.Object);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            processSystemHostWatchPoint.Description.LastExceptionType = exc.GetType().Name;
                            processSystemHostWatchPoint.Description.LastExecutionMessage += "Post Error" + exc.Message +"\r\n";
                            CwEnvironment.Instance.Logger.AddEvent(exc, "Post Queue Error", LogMessageType.Err, processSystemHostWatchPoint.Description.Id, this);
                        }

                        try
                        {
                            // The comment phase runs only for watch points that have a CommentUri,
                            // which ProcessUnknowns sets when it finds a comment feed.
                            if (!string.IsNullOrEmpty(processSystemHostWatchPoint.Description.CommentUri))
                            {
                                var commentStopwatch = Stopwatch.StartNew();

                                using (var webDocument= WebDocument.DownloadPage(processSystemHostWatchPoint.Description.CommentUri))
                                {
                                    webDocument.Stream.Position = 0;
                                    var rssDocument = RssDocument.CreateFromStream(webDocument.Stream);

                                    // Comment items follow the same known-link rule as posts. Once
                                    // the watch point has had a productive poll, a link already
                                    // recorded is skipped.
                                    foreach (var rssItem in rssDocument.OrderByDescending(c => c.Index))
                                    {
                                        if (!processSystemHostWatchPoint.AddLink(rssItem.Link) && processSystemHostWatchPoint.Description.PollCount != 0)
                                            continue;

                                        int? parentId = null;
                                        string parentUri = null;
                                        // The parent is searched by cutting the link at its last
                                        // '#', then trimming one character at a time and taking
                                        // the first prefix that has a link value. Every prefix
                                        // tried is at least four characters longer than HostUri.
                                        // Example: a 17-character HostUri with '#' at index 23
                                        // gives i from 0 to 2, trying prefixes of 23, 22 and 21
                                        // characters. A link with no '#', or with '#' first, skips
                                        // the search.
                                        var index = rssItem.Link.LastIndexOf("#");
                                        if (0 < index)
                                        {
                                            for (int i = 0; i < index - processSystemHostWatchPoint.Description.HostUri.Length - 3; i++)
                                            {
                                                var uriString = rssItem.Link.Substring(0, index - i);

                                                var parentUriValue = processSystemHostWatchPoint.GetLinkValue(uriString);
                                                if (parentUriValue.HasValue)
                                                {
                                                    parentId = parentUriValue;
                                                    parentUri = uriString;
                                                    break;
                                                }
                                            }
                                        }

                                        // When no known prefix is found, the page before the '#'
                                        // (the whole link if it has none) is processed as a post.
                                        // The first Post entity from it becomes the parent. If
                                        // Process finds nothing new, the comment is stored without
                                        // a parent.
                                        if (parentUri == null)
                                        {
                                            BlogEntity[] blogResults;
                                            var result = Process(new Uri(index < 0 ? rssItem.Link : rssItem.Link.Substring(0, index)), processSystemHostWatchPoint, out blogResults);

                                            if (blogResults != null && blogResults.Any())
                                            {
                                                parentId = blogResults.First(c => c.Type == BlogEntityType.Post).Id;
                                                parentUri = blogResults.First(c => c.Type == BlogEntityType.Post).Uri;
                                            }
                                        }

                                        // Each comment gets a fresh entity id and the comment
                                        // feed's own fields. No page is downloaded for it, so it
                                        // has no DocumentId.
                                        var comment = new BlogEntity
                                        {
                                            Date = DateTime.Now,
                                            Id = _entityStorage.NextId(),
                                            Type = BlogEntityType.Comment,
                                            Value = rssItem.Description,
                                            Uri = rssItem.Link,
                                            ParentId = parentId,
                                            ParentUri = parentUri,
                                            WatchPointId = processSystemHostWatchPoint.Description.Id,
                                        };

                                        var commentElements = new List<BlogElement>();
                                        commentElements.Add(new BlogElement { Type = "Author", Value = rssItem.Author });
                                        commentElements.Add(new BlogElement { Type = "Link", Value = rssItem.Link});
                                        commentElements.Add(new BlogElement { Type = "Publishdate", Value = rssItem.PubDate });
                                        commentElements.Add(new BlogElement { Type = "Title", Value = rssItem.Title });
                                        comment.Elements = commentElements.ToArray();
                                         // The comment is stored, indexed, and then its link is
                                         // mapped to its id. The same comment link is skipped on
                                         // later polls.
                                         AddBlogEntity(comment);

                                      
                                         _entitySearchEngine.Add(comment);

                                        processSystemHostWatchPoint.AssignValueToLink(rssItem.Link, comment.Id);

                                    }
                                }
                                CwEnvironment.Instance.Logger.AddStatistics(commentStopwatch.ElapsedMilliseconds,
                                    processSystemHostWatchPoint.Description.Id,
                                    "PollWatchPoint", "Elapsed", "Comments", "ms");
                            }

                        }
                        catch (Exception exc)
                        {
                            processSystemHostWatchPoint.Description.LastExceptionType = exc.GetType().Name;
                            processSystemHostWatchPoint.Description.LastExecutionMessage += "Comment Error" + exc.Message +"\r\n";
                            CwEnvironment.Instance.Logger.AddEvent(exc, "Comment Error", LogMessageType.Err, processSystemHostWatchPoint.Description.Id, this);
                        }

                        CwEnvironment.Instance.Logger.AddStatistics(watchPointStopwatch.ElapsedMilliseconds,
                        processSystemHostWatchPoint.Description.Id,
                        "PollWatchPoint", "Elapsed", "Total", "ms");
                    }
                    catch (Exception exc)
                    {
                        // Only an exception that escapes all three phase handlers disables the
                        // watch point, for example one from the final statistics call. Its message
                        // replaces the text collected so far instead of appending to it.
                        processSystemHostWatchPoint.Description.LastExceptionType = exc.GetType().Name;
                        processSystemHostWatchPoint.Description.LastExecutionMessage = exc.Message;
                        processSystemHostWatchPoint.Description.State = SystemWatchPointState.Disabled;
                        CwEnvironment.Instance.Logger.AddEvent(exc, "Watchpoint Error", LogMessageType.Err, processSystemHostWatchPoint.Description.Id, this);
                    }

                    // Runs after a failure too. The next poll is set one SchedulePollEvery from
                    // now, which is one hour for watch points created by ProcessUnknowns. The
                    // description is then written to the index.
                    processSystemHostWatchPoint.Description.PollCount += processSystemHostWatchPoint.Description.LastPollCount;
                    processSystemHostWatchPoint.Description.LastPoll = DateTime.Now;
                    processSystemHostWatchPoint.Description.NextPoll = DateTime.Now + processSystemHostWatchPoint.Description.SchedulePollEvery;
                    _watchpointSearchEngine.Update(processSystemHostWatchPoint.Description);
                }
            }
            catch (Exception exc)
            {
                // A failure in DueForPoll, or in the bookkeeping just above, ends the whole pass.
                // The remaining watch points wait for the next call.
                ConsoleHelper.WriteLine(exc);
                CwEnvironment.Instance.Logger.AddEvent(exc, "", LogMessageType.Err, null, this);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Copies feed item fields into each root entity as sub-entities, but only for types the
        /// rules did not already extract. Extracted values therefore win over feed values.
        /// </summary>
        private void JoinRssWithEntityData(EntityResult result, RssData rssItem)
        {

            foreach (var entity in result.RootEntities)
            {
                AddSubEntityIfNotExist("Generator", rssItem.Owner.Generator, entity.Value);
                AddSubEntityIfNotExist("Title", rssItem.Title, entity.Value);
                AddSubEntityIfNotExist("Author", rssItem.Author, entity.Value);
                AddSubEntityIfNotExist("Published", rssItem.PubDate, entity.Value);
                AddSubEntityIfNotExist("Language", rssItem.Owner.Language, entity.Value);
            }


        }

        /// <summary>
        /// Returns the first sub-entity of the given type when there is one. Otherwise it adds a
        /// new sub-entity with the value, which may be null, and returns that.
        /// </summary>
        private Entity AddSubEntityIfNotExist(string type, string value, Entity parent)
        {
            var result = parent.SubEntities.FirstOrDefault(c => c.Type == type);

            if (result != null)
                return result;


            result = new Entity
            {
                Type = type,
                Value = value
            };
            parent.SubEntities.Add(result);

            return result;
        }

        //Used by Post
        public enum ProcessUriStates { Nothing, GenerateNewRule, Found, Exists };
        /// <summary>
        /// Processes one post page outside the feed loop; the queue phase and the comment parent
        /// search use it. It returns Exists when the final or a canonical address is already
        /// recorded, once the watch point has had a productive poll. It returns GenerateNewRule
        /// after writing a Queued state when the current rules match nothing, and Found otherwise.
        /// Unlike the feed loop, it never generates a rule.
        /// </summary>
        protected ProcessUriStates Process(Uri pageUri, SystemHostWatchPoint systemHostWatchPoint, out BlogEntity[] blogResults)
        {
            // Stays null on every path except a match. The callers check for null before counting
            // or picking a parent.
            blogResults = null;

            using (var webDocument = WebDocument.DownloadPage(pageUri))
            {
                //Check to see if you got redirected

               
                if (!systemHostWatchPoint.AddLink(webDocument.ResponseUri.ToString()) && systemHostWatchPoint.Description.PollCount != 0)
                    return ProcessUriStates.Exists;

                int? pageDocumentId = null;

                var pageHtmlDocument = WebDocument.CreateHtmlDocument(webDocument);

                var foundLinkValues = new Dictionary<string, BlogElementLink>();


                //Check to see if the canonical uri is a part of the map
                var canonicalUris = pageHtmlDocument.DocumentNode.SelectNodes("//link[@rel='canonical' and @href]/@href");

                if (canonicalUris != null)
                {
                    var foundCanonical = false;
                    foreach (var canonicalUri in canonicalUris)
                    {
                        var canonicalUriString = canonicalUri as HtmlAttribute;
                        if (canonicalUriString is HtmlAttribute)
                        {
                            var uriString = (canonicalUriString as HtmlAttribute).Value;
                            //Resolve relative canonical uris against the host uri
                            try
                            {
                                uriString = new Uri(new Uri(systemHostWatchPoint.Description.HostUri), uriString).AbsoluteUri;
                            }
                            catch (Exception)
                            {
                            }

                            //Check to see if the canonical uri is found
                            if (!systemHostWatchPoint.AddLink(uriString) && systemHostWatchPoint.Description.PollCount != 0)
                            {
                                foundCanonical = true;
                                break;
                            }
                        }
                    }

                    if (foundCanonical)
                        return ProcessUriStates.Exists;
                }

                //Locate all images
                ToBlogElementLinks(pageHtmlDocument.DocumentNode.SelectNodes("//img"), foundLinkValues, webDocument.ResponseUri);

                //Locate all a
                ToBlogElementLinks(pageHtmlDocument.DocumentNode.SelectNodes("//a"),
                    foundLinkValues, webDocument.ResponseUri);

                var rulesProcessor = new RuleProcessor();
                rulesProcessor.Generator = new HtmlPathGenerator();
                rulesProcessor.Generator.IncludeAtributeFilters = new string[] { "Unknown" };

                var result = rulesProcessor.ProcessHtml(pageHtmlDocument, systemHostWatchPoint.Description.Uri, systemHostWatchPoint.Rules);

                if (!result.RootEntities.Any())
                {
                    // The Queued state stores the watch point id in EntityId and the final address
                    // in ToUri. The queue phase of ProcessPollWatchPoints searches on exactly
                    // these EntityId and Value fields.
                    _uriState.Update(new BELROREN.Crawler.Library.Contracts.UriState()
                    {
                        Created=DateTime.Now,
                        FromUri=pageUri.AbsoluteUri,
                        EntityId=systemHostWatchPoint.Description.Id,
                        Value = UriStates.Queued,
                        Modified=DateTime.Now,
                        ToUri = webDocument.ResponseUri.AbsoluteUri
                    });

                    return ProcessUriStates.GenerateNewRule;

                }


                if (result.RootEntities.Any())
                {
                    if (!pageDocumentId.HasValue)
                    {
                        webDocument.Stream.Position = 0;
                        pageDocumentId = _documentStorage.AddDocument(webDocument, "html", "BlogPostPage");

                    }

                    systemHostWatchPoint.Description.ContentType = webDocument.ContentType;
                    if (webDocument.Encoding!=null)
                    systemHostWatchPoint.Description.Encoding = webDocument.Encoding.ToString();

                    blogResults = ToBlogEntity(webDocument, result, foundLinkValues.Values,
                       systemHostWatchPoint.Description,
                        systemHostWatchPoint.Owner.Description,
                        pageDocumentId.Value);

                    if (blogResults != null)
                        ConsoleHelper.WriteLine("Found {0} blog entities from {1}", blogResults.Count(), pageUri);

                    foreach (var blogResult in blogResults)
                    {
                        // The linking is the same as in the feed loop, except that the requested
                        // pageUri is mapped where the feed loop maps the item link.
                        var parentUri = systemHostWatchPoint.GetLinkValue(systemHostWatchPoint.Description.HostUri);
                        if (parentUri.HasValue)
                        {
                            blogResult.ParentId = parentUri;
                            blogResult.ParentUri = systemHostWatchPoint.Description.HostUri;
                        }

                        blogResult.WatchPointId = systemHostWatchPoint.Description.Id;

                        AddBlogEntity(blogResult);

                        systemHostWatchPoint.AssignValueToLink(pageUri.AbsoluteUri, blogResult.Id);
                        systemHostWatchPoint.AssignValueToLink(webDocument.ResponseUri.ToString(), blogResult.Id);

                        //Canonical
                        if (canonicalUris != null)
                        {
                            foreach (var canonicalUri in canonicalUris)
                            {
                                var canonicalUriNode = canonicalUri as HtmlAttribute;
                                if (canonicalUriNode is HtmlAttribute)
                                {
                                    try
                                    {
                                        var absoluteUri = new Uri(new Uri(systemHostWatchPoint.Description.HostUri), (canonicalUriNode as HtmlAttribute).Value);
                                        systemHostWatchPoint.AssignValueToLink(absoluteUri.AbsoluteUri, blogResult.Id);
                                    }
                                    catch (Exception)
                                    {
                                    }

                                }
                            }
                        }

                         _entitySearchEngine.Add(blogResult);
                    }
                    systemHostWatchPoint.Description.LastPollCount += 1;
                }
            }

            return ProcessUriStates.Found;
        }

        /// <summary>
        /// Adds an entry for each anchor with an href and each image with a src. Values are
        /// resolved against baseUri and keyed by the lower-cased absolute address, so the first
        /// occurrence of an address wins whatever its case. Anchors keep their decoded inner text;
        /// images keep their decoded title or an empty string. A value that cannot be resolved
        /// throws inside the per-node try and only that node is lost. A null list, which
        /// SelectNodes returns when nothing matches, is ignored.
        /// </summary>
        protected void ToBlogElementLinks(IEnumerable<IHtmlBaseNode> links, Dictionary<string, BlogElementLink> found, Uri baseUri)
        {
            if (links == null)
                return;

            foreach (var link in links)
            {
                try
                {
                    if (link is HtmlNode)
                    {
                        var node = link as HtmlNode;

                        switch (node.Name)
                        {
                            case "a":
                                if (node.Attributes["href"] != null)
                                {
                                    var uri = new Uri(baseUri, node.Attributes["href"].Value.Trim());
                                    if (!found.ContainsKey(uri.AbsoluteUri.ToLower()))
                                    {
                                        found.Add(uri.AbsoluteUri.ToLower(), new BlogElementLink()
                                        {
                                            Type = "Link",
                                            Uri = uri.AbsoluteUri,
                                            Value = HttpUtility.HtmlDecode(node.InnerText)
                                        });
                                    }
                                }

                                break;
                            case "img":
                                if (node.Attributes["src"] != null)
                                {
                                    var uri = new Uri(baseUri, node.Attributes["src"].Value.Trim());

                                    if (!found.ContainsKey(uri.AbsoluteUri.ToLower()))
                                    {
                                        var value = node.Attributes["title"] != null ? HttpUtility.HtmlDecode(node.Attributes["title"].Value.Trim()) : "";

                                        found.Add(uri.AbsoluteUri.ToLower(), new BlogElementLink()
                                        {
                                            Type = "ImageLink",
                                            Uri = uri.AbsoluteUri,
                                            Value = value
                                        });
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }


                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// True when value ends with any of the given suffixes, ignoring case with the invariant
        /// culture. With no suffixes the result is false.
        /// </summary>
        static public bool EndsWith(string value, params string[] ends)
        {
            return ends.Any(end => value.EndsWith(end, StringComparison.InvariantCultureIgnoreCase));
        }
        /// <summary>
        /// Same test for containment: IndexOf greater than -1 means found. An empty entry therefore
        /// matches any string, because IndexOf of an empty string is 0.
        /// </summary>
        static public bool Contains(string value, params string[] ends)
        {
            return ends.Any(end => value.IndexOf(end, StringComparison.InvariantCultureIgnoreCase)>-1);
        }


        /// <summary>
        /// Turns rule results for one page into BlogEntity objects. Each root entity gets a new id,
        /// five standard elements, a Tags element, Content elements, and all links collected so
        /// far. The images named in its Content HTML are downloaded, and those passing the checks
        /// are appended to the page document together with thumbnails. Only entities that carry an
        /// identity value are returned; the others are built but neither stored nor indexed by the
        /// callers. The links parameter is not read; links come from the Content HTML instead.
        /// </summary>
        public BlogEntity[] ToBlogEntity(WebDocument webDocument, EntityResult entityResult, IEnumerable<BlogElementLink> links, WatchPointDescription description, SystemHostDescription hostDescription, int documentId)
        {
            var result = new List<BlogEntity>();
            var id2Added = new Dictionary<int, BlogEntity>();
            var entityIdentifiers = new Dictionary<string, int>();
            var blogElementLinks = new Dictionary<string, BlogElementLink>();

            foreach (var rootEntities in entityResult.RootEntities)
            {
                // Every root entity draws an id from entity storage, whether or not it is
                // returned. Type is Post only for the BlogPost type; anything else becomes
                // Comment. ParentUri starts as the feed address, and the callers replace it when
                // they find a parent.
                var blogResult = new BlogEntity()
                {
                    Date = DateTime.Now,
                    Id = _entityStorage.NextId(),
                    Type = rootEntities.Value.Type == "BlogPost" ? BlogEntityType.Post : BlogEntityType.Comment,
                    Value = BaseBlogElement.CleanText(rootEntities.Value.Value),
                    Uri = BaseBlogElement.CleanText(webDocument.ResponseUri.ToString()),
                    ParentId = null,
                    Encoding = description.Encoding,
                    DocumentId = documentId,
                    EntityIdentifier = BaseBlogElement.CleanText( rootEntities.Key),
                    ParentUri = description.Uri
                };

                // Dictionary.Add throws when two root entities share the same cleaned identity
                // value. That exception ends the call, and none of the page's entities are
                // returned.
                if (rootEntities.Value.Identity != null && !string.IsNullOrEmpty(rootEntities.Value.Identity.Value))
                {
                    entityIdentifiers.Add(BaseBlogElement.CleanText(rootEntities.Value.Identity.Value), blogResult.Id);
                    result.Add(blogResult);
                }

                var elements  = new List<BaseBlogElement>();
                // These five elements are always present, holding an empty string when the type
                // was not extracted. In the feed loop, JoinRssWithEntityData has filled them from
                // the feed first; Process does not call it, so there they come from the rules
                // alone.
                elements.Add(new BlogElement { Type = "Title",Value = rootEntities.Value.SubEntities.Where(c => c.Type == "Title").Select(c => c.Value ).FirstOrDefault()??"" });
                elements.Add(new BlogElement { Type = "Author", Value = rootEntities.Value.SubEntities.Where(c => c.Type == "Author").Select(c => c.Value).FirstOrDefault() ?? "" });
                elements.Add(new BlogElement { Type = "Published", Value = rootEntities.Value.SubEntities.Where(c => c.Type == "Published").Select(c => c.Value).FirstOrDefault() ?? "" });
                elements.Add(new BlogElement { Type = "Generator", Value = rootEntities.Value.SubEntities.Where(c => c.Type == "Generator").Select(c => c.Value).FirstOrDefault() ?? "" });
                elements.Add(new BlogElement { Type = "Language", Value = rootEntities.Value.SubEntities.Where(c => c.Type == "Language").Select(c => c.Value).FirstOrDefault() ?? "" });

                // Tags is added now and filled by the HtmlData loop further down, so in the
                // element list it comes before the Content elements.
                var tags = new BlogElement { Type = "Tags", SubElements = new List<BlogElement>() };
                elements.Add(tags);

                // Each Content sub-entity becomes a Content element. Its HtmlData children are
                // kept as sub-elements and are also parsed for links and for images to download.
                foreach (var subEntity in rootEntities.Value.SubEntities.Where(c => c.Type == "Content"))
                {
                    var element = new BlogElement { Type ="Content",Value = BaseBlogElement.CleanText(subEntity.Value) };
                    elements.Add(element);

                    //Locate all links and images
                    foreach (var htmlSubEntity in subEntity.SubEntities.Where(c => c.Type == "HtmlData"))
                    {
                        if (element.SubElements == null)
                            element.SubElements = new List<BlogElement>();

                        element.SubElements.Add(new BlogElement() { Type = "HtmlData", Value = BaseBlogElement.CleanText(htmlSubEntity.Value) });
                        // Everything from parsing to image storage sits in one try block. An
                        // exception for one resource, such as a failed download or an unreadable
                        // image, abandons the remaining resources of that HtmlData, and the
                        // exception is discarded.
                        try
                        {
                            var htmlDocument = new HtmlAgilityPack.HtmlDocument();
                            htmlDocument.LoadHtml(BaseBlogElement.CleanText(htmlSubEntity.Value));

                            if (htmlDocument.DocumentNode != null)
                            {
                                //Locate all images
                                ToBlogElementLinks(htmlDocument.DocumentNode.SelectNodes("//img"), blogElementLinks, webDocument.ResponseUri);

                                //Locate all a
                                ToBlogElementLinks(htmlDocument.DocumentNode.SelectNodes("//a"),
                                    blogElementLinks, webDocument.ResponseUri);

                                // Every src attribute in the fragment is treated as an image
                                // candidate, not only those of img elements. It becomes an Image
                                // link only when no link with that address was collected before,
                                // so an ImageLink from an img tag takes precedence.
                                var resources = htmlDocument.DocumentNode.SelectNodes("//@src");
                                var imageSetup = new WebDocument.Setup() { Accept = "image/*" };
                                // The watch point's user agent is applied after the host's, so the
                                // watch point's value wins when both are set.
                                if (!string.IsNullOrEmpty(hostDescription.OverrideUserAgent))
                                    imageSetup.UserAgent = hostDescription.OverrideUserAgent;

                                if (!string.IsNullOrEmpty(description.OverrideUserAgent))
                                    imageSetup.UserAgent = description.OverrideUserAgent;

                                foreach (HtmlAttribute resource in resources)
                                {
                                    var uri = new Uri(webDocument.ResponseUri, resource.Value);

                                    var resourceElement = new BlogElementLink
                                    {
                                        Uri = uri.AbsoluteUri,
                                        Value = "",
                                        Type = "Image"
                                    };

                                    if (!blogElementLinks.ContainsKey(uri.AbsoluteUri.ToLower()))
                                        blogElementLinks.Add(uri.AbsoluteUri.ToLower(),resourceElement);

                                    using (var imageWebDocument = WebDocument.DownloadPage(imageSetup, uri))
                                    {
                                        imageWebDocument.Stream.Position = 0;

                                        // A response whose content type does not mention image, or
                                        // whose image is smaller than 20 pixels on either side, is
                                        // not stored. continue moves on to the next resource, and
                                        // leaving the using block disposes the download.
                                        if (imageWebDocument.ContentType.IndexOf("image", StringComparison.InvariantCultureIgnoreCase) == -1)
                                        {
                                            continue;
                                        }
                                        // The extension is the subtype of the content type, for
                                        // example jpeg from image/jpeg.
                                        var extension = ToExtension(imageWebDocument.ContentType);

                                        var image = Image.FromStream(imageWebDocument.Stream);

                                        if (image.Width < 20 || image.Height < 20)
                                        {
                                            continue;
                                        }

                                        // Image facts are added as headers only where the server
                                        // sent no header of the same name. They are then stored
                                        // together with the image.
                                        if (!imageWebDocument.Headers.ContainsKey("Width"))
                                            imageWebDocument.Headers.Add("Width", image.Width.ToString());
                                        if (!imageWebDocument.Headers.ContainsKey("Height"))
                                            imageWebDocument.Headers.Add("Height", image.Height.ToString());
                                        if (!imageWebDocument.Headers.ContainsKey("VerticalResolution"))
                                            imageWebDocument.Headers.Add("VerticalResolution", image.VerticalResolution.ToString());
                                        if (!imageWebDocument.Headers.ContainsKey("HorizontalResolution"))
                                            imageWebDocument.Headers.Add("HorizontalResolution", image.HorizontalResolution.ToString());
                                        if (!imageWebDocument.Headers.ContainsKey("PixelFormat"))
                                            imageWebDocument.Headers.Add("PixelFormat", image.PixelFormat.ToString());

                                        imageWebDocument.Stream.Position = 0;
                                        // The image is appended to the page's document
                                        // (blogResult.DocumentId) with the cleaned src text, the
                                        // extension and the BlogImage kind.
                                        _documentStorage.AppendToDocument(imageWebDocument, blogResult.DocumentId, BaseBlogElement.CleanText(resource.Value), extension, "BlogImage");

                                        //Now create thumbnail
                                        if (100 < image.Width)
                                        {
                                            // Thumbnails are 100 pixels wide, and the height is
                                            // scaled in proportion, rounded up and never below 30.
                                            // Example: a 400 by 300 image gives a scale of 4.0 and
                                            // a height of 75; a 1000 by 200 image gives a scale of
                                            // 10 and a height of 20, raised to 30. Images 100
                                            // pixels wide or narrower get no thumbnail, and a
                                            // failed thumbnail leaves the stored image in place.
                                            var thumbnailScale = image.Width / 100.0;
                                            var thumbnailHeight = (image.Height / thumbnailScale);

                                            try
                                            {
                                                var imageThumbnail = image.GetThumbnailImage(100, (int)Math.Max(Math.Ceiling(thumbnailHeight), 30), null, IntPtr.Zero);

                                                using (var thumbnailMemoryStream = new System.IO.MemoryStream())
                                                {
                                                    imageThumbnail.Save(thumbnailMemoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                                    thumbnailMemoryStream.Position = 0;
                                                    _documentStorage.AppendToDocument(
                                                        thumbnailMemoryStream,
                                                        blogResult.DocumentId,
                                                        "jpeg",
                                                        "image/jpeg",
                                                        "BlogImageThumbnail",
                                                        new Uri(blogResult.Uri),
                                                         new KeyValuePair<string, string>("Width", imageThumbnail.Width.ToString()),
                                                         new KeyValuePair<string, string>("Height", imageThumbnail.Height.ToString()),
                                                         new KeyValuePair<string, string>("HorizontalResolution", imageThumbnail.HorizontalResolution.ToString()),
                                                         new KeyValuePair<string, string>("VerticalResolution", imageThumbnail.VerticalResolution.ToString()),
                                                         new KeyValuePair<string, string>("PixelFormat", imageThumbnail.PixelFormat.ToString())); }
                                            }
                                            catch (Exception exc)
                                            {
                                                ConsoleHelper.WriteLine(exc, "Failed to create image thumbnail: " + blogResult.Uri);
                                            }
                                        }
                                    }

                                }
                            }

                        }
                        catch (Exception exc)
                        {
                        }
                    }
                }

                // HtmlData sub-entities directly under the root become elements and are only
                // scanned for tags; their images are not downloaded. An empty value is skipped,
                // and any parse failure is discarded.
                foreach (var subEntity in rootEntities.Value.SubEntities.Where(c => c.Type == "HtmlData"))
                {
                    elements.Add(new BlogElement { Type = "HtmlData", Value = BaseBlogElement.CleanText(subEntity.Value) });
                    try
                    {
                        if (!string.IsNullOrEmpty(subEntity.Value))
                        {
                            var htmlDocument = new HtmlAgilityPack.HtmlDocument();
                            htmlDocument.LoadHtml(BaseBlogElement.CleanText(subEntity.Value));
                            ToBlogTags(htmlDocument.DocumentNode.SelectNodes("//a"), tags);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // blogElementLinks is shared by every root entity in this call. Each entity
                // therefore also receives the links found in the Content of the entities processed
                // before it.
                foreach (var blogElementLink in blogElementLinks.Values)
                {
                    elements.Add(blogElementLink);
                }

                blogResult.Elements = elements.ToArray();
                id2Added.Add(blogResult.Id, blogResult);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Adds a Tag element for each anchor whose rel is tag (compared after lower-casing) or
        /// whose class contains tag (case-sensitive, so post-tags or stage also match). The trimmed
        /// inner text is used, and texts already present are skipped. In the class case, an anchor
        /// is also skipped when its rel value equals the value of an existing tag.
        /// </summary>
        private void ToBlogTags(IEnumerable<IHtmlBaseNode> selectNodes, BlogElement parent)
        {
            
            foreach (HtmlNode htmlBaseNode in selectNodes)
            {
                if ( htmlBaseNode.Attributes["rel"] != null && htmlBaseNode.Attributes["rel"].Value.ToLower() == "tag")
                {
                    if (parent.SubElements.All(c => 
                        c.Value != htmlBaseNode.InnerText.Trim()))
                    {
                        parent.SubElements.Add(new BlogElement
                        {
                            Type = "Tag",
                            Value = htmlBaseNode.InnerText.Trim()
                        });
                    }
                }
                else if (htmlBaseNode.Attributes["class"] != null && htmlBaseNode.Attributes["class"].Value.Contains("tag"))
                {
                    if (parent.SubElements.All(c =>
                        c.Value != htmlBaseNode.Attributes["rel"]?.Value))
                    {
                        if (parent.SubElements.All(c =>
                        c.Value != htmlBaseNode.InnerText.Trim()))
                        {
                            parent.SubElements.Add(new BlogElement
                            {
                                Type = "Tag",
                                Value = htmlBaseNode.InnerText.Trim()
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the part after the last '/' up to the first ';'. Example: text/html;
        /// charset=utf-8 gives html; charset=utf-8 after the first split, and html after the
        /// second. A type without '/' is returned up to its first ';'.
        /// </summary>
        public static string ToExtension(string contenttype)
        {
            return contenttype.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault().Split(new string[] {";"}, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
        }

        /// <summary>
        /// Works through the unknown addresses of every host that has them, smallest Value first,
        /// until each host's list is empty. Each address is fetched and classified as a feed or an
        /// HTML page; a page's advertised feeds are scored to find a post feed and a comment feed.
        /// A post feed found this way either joins an existing watch point of the host, or becomes
        /// a new watch point that is indexed and sent to host analysis. Every outcome is recorded
        /// in the address-state index.
        /// </summary>
        protected void ProcessUnknowns()
        {
            try
            {
                var hosts = _hostStorage.GetUnknowns();

                foreach (var host in hosts)
                {
                    if (host == null)
                        continue;

                    // The loop ends only when the list is empty. Every path below either removes
                    // the current address or increments its error count, and an address is removed
                    // once that count exceeds 3.
                    while (host.Unknown.Count() != 0)
                    {
                        var unknown = host.Unknown.OrderBy(c => c.Value).First();
                        var uri = unknown.Key;

                        // An address already resolved to an entity is dropped without a download.
                        // Any other existing state, including Invalid or Failed, is processed
                        // again.
                        var state = GetUriState(uri);
                        if (state == null)
                            state = new UriState { Created = DateTime.Now, Modified=DateTime.Now, FromUri = uri };
                        else if (state.Value == UriStates.Entity)
                        {
                            host.RemoveUnknown(uri);
                            continue;
                        }

                        // The state is marked Processing and saved before the download. It is
                        // saved again with the final address once the server responds.
                        state.Value = UriStates.Processing;
                        state.Modified = DateTime.Now;
                        _uriState.Update(state);
                      
                        try
                        {
                            using (var webDocument = WebDocument.DownloadPage(uri))
                            {
                                state.ToUri = webDocument.ResponseUri.AbsoluteUri;
                                state.Modified = DateTime.Now;
                                _uriState.Update(state);
                                var htmlDocument = WebDocument.CreateHtmlDocument(webDocument);

                                // hasRss tests for a root rss or feed element. hasHtml tests for
                                // an html root or any head or body element. Both can be false, and
                                // the block further down then parses the body as a feed anyway.
                                var hasRss = htmlDocument.DocumentNode.SelectSingleNode("rss|feed") != null;
                                var hasHtml = htmlDocument.DocumentNode.SelectSingleNode("html|//head|//body") != null;
                                string blogUri = null;
                                string commentsUri = null;
                                string title = "UNKNOWN";
                                var description = "";

                                // A direct feed address is classified by its own text. Containing
                                // comments makes it a comment feed; otherwise, containing feed
                                // makes it a post feed. A feed address containing neither is left
                                // unclassified.
                                if (hasRss)
                                {
                                    var isCommentRss = uri.IndexOf("comments", StringComparison.InvariantCultureIgnoreCase) != -1;
                                    var isBlogRss = uri.IndexOf("feed", StringComparison.InvariantCultureIgnoreCase) != -1;

                                    if (isCommentRss)
                                    {
                                        if (commentsUri != null)
                                        {
                                            if (uri.Length < commentsUri.Length)
                                                commentsUri = uri;
                                        }
                                        else
                                            commentsUri = uri;
                                    }
                                    else if (isBlogRss)
                                    {
                                        if (blogUri != null)
                                        {
                                            if (uri.Length < blogUri.Length)
                                                blogUri = uri;
                                        }
                                        else
                                            blogUri = uri;
                                    }
                                }

                                if (hasHtml)
                                {
                                    //Try to find rss or atom
                                    var linkUris = htmlDocument.DocumentNode.SelectNodes("//head/link[@type='application/rss+xml' or @type='application/atom+xml' or @type='text/xml']");
                                    var titleNode = htmlDocument.DocumentNode.SelectSingleNode("//head/title");
                                    var ogTitleNode = htmlDocument.DocumentNode.SelectSingleNode("//head/meta[@name='title' and @content]/@content");
                                    var ogDesc = htmlDocument.DocumentNode.SelectSingleNode("//head/meta[@name='description' and @content]/@content");

                                    // Each advertised feed is fetched and scored. FieldCount adds
                                    // 1 for each non-empty Title, Link, LastBuildDate, Language,
                                    // Generator and Description, and 5 for having items, so it
                                    // ranges from 0 to 11. CommentProbability and PostProbability
                                    // each add 1 when the request address contains comments or
                                    // feed, and 1 more when the link title does. A feed that fails
                                    // to load is left out.
                                    var probability = new List<RssClassification>();
                                    foreach (var node in linkUris)
                                    {
                                        var link = (HtmlNode)node;
                                        // This resolution runs outside the per-feed try. An href
                                        // that cannot be resolved therefore ends the handling of
                                        // the whole address, and it counts as an error against it.
                                        var linkUri = new Uri(new Uri(uri), link.Attributes["href"].Value);

                                        try
                                        {
                                            var rssDocument = RssDocument.CreateFromUri(linkUri);
                                            var probables = new RssClassification() { Title = "", Document = rssDocument };
 
                                            if (link.Attributes["title"] != null)
                                                probables.Title = link.Attributes["title"].InnerText;
                                            if (!string.IsNullOrEmpty(rssDocument.Title))
                                                probables.FieldCount += 1;
                                            if (!string.IsNullOrEmpty(rssDocument.Link))
                                                probables.FieldCount += 1;
                                            if (!string.IsNullOrEmpty(rssDocument.LastBuildDate))
                                                probables.FieldCount += 1;
                                            if (!string.IsNullOrEmpty(rssDocument.Language))
                                                probables.FieldCount += 1;
                                            if (rssDocument.Items.Any())
                                                probables.FieldCount += 5;
                                            if (!string.IsNullOrEmpty(rssDocument.Generator))
                                                probables.FieldCount += 1;
                                            if (!string.IsNullOrEmpty(rssDocument.Description))
                                                probables.FieldCount += 1;

                                            if (rssDocument.RequestUri.ToString().IndexOf("comments", StringComparison.InvariantCultureIgnoreCase) != -1)
                                                probables.CommentProbability += 1;
                                            if (rssDocument.RequestUri.ToString().IndexOf("feed", StringComparison.InvariantCultureIgnoreCase) != -1)
                                                probables.PostProbability += 1;

                                            if (probables.Title.IndexOf("comments", StringComparison.InvariantCultureIgnoreCase) != -1)
                                                probables.CommentProbability += 1;
                                            if (probables.Title.IndexOf("feed", StringComparison.InvariantCultureIgnoreCase) != -1)
                                                probables.PostProbability += 1;

                                            probability.Add(probables);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }

                                    //Get the one with comment
                                    var commentRssWatchpoint = probability.Where(c => c.CommentProbability > 0).OrderByDescending(c => c.CommentProbability).ThenByDescending(c => c.FieldCount).FirstOrDefault();

                                    // The comment feed is chosen first, by highest
                                    // CommentProbability and then FieldCount, and removed from the
                                    // list so it cannot also become the post feed. Example: a feed
                                    // at an address ending comments/feed, titled Comments Feed,
                                    // scores 2 on both counts and is taken as the comment feed. A
                                    // second feed titled Feed, at an address ending feed, then has
                                    // PostProbability 2 and becomes the post feed.
                                    if (commentRssWatchpoint != null)
                                    {
                                        // The final address after redirects is stored, not the
                                        // advertised href. The post feed below is taken the same
                                        // way.
                                        commentsUri = commentRssWatchpoint.Document.ResponseUri.ToString();
                                        probability.Remove(commentRssWatchpoint);
                                    }


                                    //Get the one with blog
                                    var blogRssWatchpoint = probability.Where(c => c.PostProbability > 0).OrderByDescending(c => c.PostProbability).ThenByDescending(c =>c.FieldCount).FirstOrDefault();

                                    if (blogRssWatchpoint != null)
                                    {
                                        blogUri = blogRssWatchpoint.Document.ResponseUri.ToString();
                                    }


                                    //Check sure we still doesn't have a blog and still have an rss
                                    if (blogUri == null && commentsUri == null)
                                    {
                                        //Check that ass a standard one
                                        foreach (var node in linkUris)
                                        {
                                            // With no scored match, the first advertised feed that
                                            // downloads without an exception becomes the post
                                            // feed, whatever its content.
                                            var link = (HtmlNode)node;
                                            try
                                            {
                                                var linkUri = new Uri(new Uri(uri), link.Attributes["href"].Value);
                                                WebDocument.DownloadPage(linkUri);
                                                blogUri = linkUri.ToString();
                                                break;
                                            }
                                            catch (Exception exc)
                                            {
                                            }
                                        }
                                    }


                                    // title keeps the value UNKNOWN when the page has no title
                                    // element. The meta title is used only when a title element
                                    // exists but is empty. The description comes from the meta
                                    // description.
                                    if (titleNode != null)
                                        title = titleNode.InnerText;

                                    if (ogDesc != null)
                                        description = ogDesc.InnerText;
                                    if (string.IsNullOrEmpty(title) &&  ogTitleNode != null)
                                        title = ogTitleNode.InnerText;
                                }

                                // When neither structure is found, the body is parsed as a feed
                                // anyway, and if it has any items the address itself becomes the
                                // post feed.
                                if (!hasHtml && !hasRss)
                                {
                                    //The content may not have the right content type or has no htmlheaders. ie only rss content on another server
                                    webDocument.Stream.Position = 0;
                                    var rssDocument = RssDocument.CreateFromStream(webDocument.Stream);
                                    if (rssDocument.Any())
                                    {
                                        blogUri = uri;
                                    }
                                    description = rssDocument.Description;

                                }

                                if (blogUri != null)
                                {
                                    //Check to see if it already exists, if so associated it with the url
                                    SystemHostWatchPoint existingWatchpoint = null;
                                    // Compares addresses ignoring case, so a feed already watched
                                    // under the same address in different case counts as the same
                                    // watch point.
                                    foreach (var watchpoint in host.WatchPoints)
                                        if (watchpoint.Description.Uri.Equals(blogUri, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            existingWatchpoint = watchpoint;
                                            break;
                                        }

                                    // The existing watch point records this address as one of its
                                    // links, the address is resolved to that watch point, and no
                                    // new watch point is made. continue moves on to the next
                                    // unknown.
                                    if (existingWatchpoint != null)
                                    {
                                        existingWatchpoint.AddLink(blogUri);
                                        host.RemoveUnknown(uri);

                                        state.Value = UriStates.Entity;
                                        state.EntityId = existingWatchpoint.Description.Id;
                                        state.Modified = DateTime.Now;
                                        state.ToUri = existingWatchpoint.Description.HostUri;
                                        _uriState.Update(state);
                                        continue;
                                    }

                                    //Create watchpoint
                                    var newWatchpoint = new SystemHostWatchPoint(blogUri, host, _hostStorage.NextId(), SystemWatchPointType.RssBlogPost, title);
                                    newWatchpoint.Description.State = SystemWatchPointState.New;
                                    newWatchpoint.Description.CommentUri = commentsUri;
                                    newWatchpoint.Description.Description = description;
                                    newWatchpoint.Description.StatusCode = webDocument.StatusCode;
                                    newWatchpoint.Description.SchedulePollEvery = new TimeSpan(1, 0, 0);
                                    newWatchpoint.AddLink(uri);

                                    // The feed is fetched again to record every item link, and to
                                    // take HostUri from the feed's Link. HostUri falls back to the
                                    // feed address when Link is not a valid address. A
                                    // NotValidException disables the watch point, which is still
                                    // created. Any other exception abandons the address and is
                                    // counted in the error handling below.
                                    try
                                    {
                                        var rssDocument = RssDocument.CreateFromUri(blogUri);

                                        //try to grab host url from rss

                                        foreach (var rssData in rssDocument)
                                            newWatchpoint.AddLink(rssData.Link);

                                        try
                                        {

                                            newWatchpoint.Description.HostUri = new Uri(rssDocument.Link).ToString();
                                            newWatchpoint.AddLink(rssDocument.Link);
                                        }
                                        catch (Exception exc)
                                        {
                                            newWatchpoint.Description.HostUri = blogUri;
                                        }

                                        newWatchpoint.Description.Name = rssDocument.Title;
                                    }
                                    catch (NotValidException exc)
                                    {
                                        ConsoleHelper.WriteLine(exc);
                                        newWatchpoint.Description.State = SystemWatchPointState.Disabled;
                                        newWatchpoint.Description.LastExceptionType = exc.GetType().Name;
                                        newWatchpoint.Description.LastExecutionMessage = exc.Message;
                                        newWatchpoint.Description.HostUri = blogUri;
                                    }

                                    newWatchpoint.RebuildRules();


                                    // AddWatchPoint returns the addresses it registered. Each of
                                    // those that already has a state is moved to Entity for the
                                    // new watch point; a failure is ignored for that address
                                    // alone.
                                    var addHost = _hostStorage.GetHost(new Uri(uri));

                                    var  addedUrCollection = addHost.AddWatchPoint(newWatchpoint);
                                    foreach (var uriKey in addedUrCollection)
                                    {
                                        try
                                        {
                                            var uriState = new UriState() { FromUri = uriKey };
                                            uriState = _uriState.Get(uriState);

                                            if (uriState != null)
                                            {
                                                uriState.Modified = DateTime.Now;
                                                uriState.Value = UriStates.Entity;
                                                uriState.EntityId =newWatchpoint.Description.Id;
                                                uriState.ToUri = newWatchpoint.Description.HostUri;
                                                _uriState.Update(uriState);
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                        }
                                    }

                                    //Update host description
                                    var systemHost = _hostStorage.GetHost(new Uri(newWatchpoint.Description.Uri));
                                    // When host storage knows no host for the feed's own address,
                                    // the host found for the unknown address is set for it.
                                    if (systemHost == null)
                                    {
                                        _hostStorage.SetHost(addHost, new Uri(newWatchpoint.Description.Uri));
                                    }

                                    // Disabled watch points are not analyzed. The job id is
                                    // recorded under the lock so that ProcessCreateRules can
                                    // disable this watch point if the job fails. An id of -1 is
                                    // not recorded, and an id already present keeps the watch
                                    // point it was first recorded for.
                                    if (newWatchpoint.Description.State != SystemWatchPointState.Disabled)
                                    {
                                        var lockTaken = false;
                                        try
                                        {

                                            Monitor.Enter(_watchPointToJobsMapping, ref lockTaken);

                                            var analyzeHost = Host.Create(newWatchpoint.Description.HostUri);
                                            var id = HostAnalyzer.AnalyzeHost(analyzeHost, new[] { newWatchpoint.Description.Uri }, null);

                                            if (id != -1)
                                                if (!_watchPointToJobsMapping.ContainsKey(id))
                                                    _watchPointToJobsMapping.Add(id, newWatchpoint);

                                        }
                                        finally
                                        {
                                            if (lockTaken) Monitor.Exit(_watchPointToJobsMapping);
                                        }
                                    }


                                    // The new description is indexed, and the address state then
                                    // points at the new watch point and its HostUri.
                                    _watchpointSearchEngine.Add(newWatchpoint.Description);

                                    state.Value = UriStates.Entity;
                                    state.EntityId = newWatchpoint.Description.Id;
                                    state.ToUri = newWatchpoint.Description.HostUri;
                                    state.Modified = DateTime.Now;
                                    _uriState.Update(state);
                                }
                                else
                                {
                                    // No post feed was found: the address is recorded with the
                                    // Unkown state, and it is removed from the host's list below.
                                    state.Value = UriStates.Unkown;
                                    state.Modified = DateTime.Now;
                                    _uriState.Update(state);
                                }

                                // Reached by every path inside the using block that did not
                                // continue, so an address that was classified always leaves the
                                // list.
                                host.RemoveUnknown(uri);
                            }
                        }
                        catch (System.Net.WebException exc)
                        {


                            // These status codes are treated as final: the address is dropped and
                            // marked Invalid, with the status name as its message. Other
                            // responses, and network errors without a response, fall through to
                            // the error counting below.
                            if (exc.Response is System.Net.HttpWebResponse)
                            {
                                switch ((exc.Response as System.Net.HttpWebResponse).StatusCode)
                                {
                                    case System.Net.HttpStatusCode.NoContent:
                                    case System.Net.HttpStatusCode.BadRequest:
                                    case System.Net.HttpStatusCode.Unauthorized:
                                    case System.Net.HttpStatusCode.Forbidden:
                                    case System.Net.HttpStatusCode.NotFound:
                                    case System.Net.HttpStatusCode.PaymentRequired:
                                    case System.Net.HttpStatusCode.Gone:
                                    case System.Net.HttpStatusCode.InternalServerError:
                                    case System.Net.HttpStatusCode.NotImplemented:
                                    case System.Net.HttpStatusCode.HttpVersionNotSupported:
                                        host.RemoveUnknown(unknown.Key);
                                        state.Value = UriStates.Invalid;
                                        state.Message = ((exc.Response as System.Net.HttpWebResponse).StatusCode).ToString();
                                        state.Modified = DateTime.Now;
                                        _uriState.Update(state);
                                        continue;
                                }
                            }

                            //Expontensial backoffs
                            ConsoleHelper.WriteLine((Exception)exc);
                            // The address stays in the list until its error count exceeds 3. The
                            // fourth counted failure marks it Invalid, with the exception message.
                            host.IncUnknownError(unknown.Key);

                            if (host.UnknownErrorCount(unknown.Key) > 3)
                            {
                                host.RemoveUnknown(unknown.Key);
                                state.Value = UriStates.Invalid;
                                state.Message = exc.Message;
                                state.Modified = DateTime.Now;
                                _uriState.Update(state);
                            }
                        }
                        catch (NotValidException exc)
                        {
                            // A NotValidException raised anywhere while handling the address marks
                            // it Invalid at once, with no retry.
                            ConsoleHelper.WriteLine((Exception)exc);
                            host.RemoveUnknown(unknown.Key);
                            state.Value = UriStates.Invalid;
                            state.Message = exc.Message;
                            state.Modified = DateTime.Now;
                            _uriState.Update(state);
                        }
                        catch (Exception exc)
                        {
                            // Any other failure is counted like a non-final HTTP error, and the
                            // address is retried until its fourth failure.
                            ConsoleHelper.WriteLine(exc);
                            host.IncUnknownError(unknown.Key);

                            if (host.UnknownErrorCount(unknown.Key) > 3)
                            {
                                host.RemoveUnknown(unknown.Key);
                                state.Value = UriStates.Invalid;
                                state.Modified = DateTime.Now;
                                state.Message = exc.Message;
                                _uriState.Update(state);
                            }
                        }
                    }

                    // The host state follows from what is left. No watch points and no unknowns
                    // gives NoWatchPoints, watch points alone give Ready, and remaining unknowns
                    // give Analyzing. A Disabled host keeps its state.
                    var watchPointsFound = host.WatchPoints.Any();
                    var unknownFound = host.Unknown.Any();

                    if (host.Description.State != SystemHostState.Disabled)
                        if (!watchPointsFound && !unknownFound)
                        {
                            host.Description.State = SystemHostState.NoWatchPoints;
                        }
                        else if (watchPointsFound && !unknownFound)
                        {
                            host.Description.State = SystemHostState.Ready;
                        }
                        else if (!watchPointsFound && unknownFound)
                        {
                            host.Description.State = SystemHostState.Analyzing;
                        }
                        else if (watchPointsFound && unknownFound)
                        {
                            host.Description.State = SystemHostState.Analyzing;
                        }

                    // Only host descriptions that report a change are written to the index.
                    if (host.Description.Changed)
                    {
                        _hostSearchEngine.Update(host.Description);
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception that escapes the handling of one host ends the pass for all
                // remaining hosts until the next call.
                ConsoleHelper.WriteLine(exc);
            }
            finally
            {
            }
        }

        protected double Candidate(IHtmlBaseNode node, params string[] values)
        {
            return 0;
        }

        /// <summary>
        /// Collects og:title meta contents and head title texts. Equal texts collapse into one
        /// dictionary key. Returns the shortest non-blank candidate, or null when there is none.
        /// Example: an og:title of Notes and a title of Notes - Home give Notes.
        /// </summary>
        protected string GetBlogTitle(HtmlDocument htmlDocument)
        {
            var titles = new Dictionary<string, IHtmlBaseNode>();

            var titleNodes = htmlDocument.DocumentNode.SelectNodes("/html/head/meta[@property='og:title']/@content");
            if (titleNodes != null)
                foreach (var titleNode in titleNodes)
                {
                    var el = titleNode as HtmlAttribute;
                    titles[(el as HtmlAttribute).Value] = el;
                }

            titleNodes = htmlDocument.DocumentNode.SelectNodes("/html/head/title");
            if (titleNodes != null)
                foreach (var titleNode in titleNodes)
                {
                    var el = titleNode as HtmlNode;
                    titles[(el as HtmlNode).InnerText] = el;
                }

            return titles.Any() ? titles.OrderBy(c => Math.Abs(c.Key.Length)).Where(c => !string.IsNullOrEmpty(c.Key.Trim())).Select(c => c.Key).FirstOrDefault() : null;
        }
        /// <summary>
        /// Applies the same shortest-candidate rule to a wider set: og:title, the title element,
        /// and the meta names application-name, og:site_name and title.
        /// </summary>
        protected string GetBlogSubTitle(HtmlDocument htmlDocument)
        {
            var titles = new Dictionary<string, IHtmlBaseNode>();

            var titleNodes = htmlDocument.DocumentNode.SelectNodes("/html/head/meta[@property='og:title']/@content");
            if (titleNodes != null)
                foreach (var titleNode in titleNodes)
                {
                    var el = titleNode as HtmlAttribute;
                    titles[(el as HtmlAttribute).Value] = el;
                }

            titleNodes = htmlDocument.DocumentNode.SelectNodes("/html/head/title");
            if (titleNodes != null)
                foreach (var titleNode in titleNodes)
                {
                    var el = titleNode as HtmlNode;
                    titles[(el as HtmlNode).InnerText] = el;
                }

            titleNodes = htmlDocument.DocumentNode.SelectNodes("/html/head/meta[@name='application-name']/@content");
            if (titleNodes != null)
                foreach (var titleNode in titleNodes)
                {
                    var el = titleNode as HtmlAttribute;
                    titles[(el as HtmlAttribute).Value] = el;
                }

            titleNodes = htmlDocument.DocumentNode.SelectNodes("/html/head/meta[@name='og:site_name']/@content");
            if (titleNodes != null)
                foreach (var titleNode in titleNodes)
                {
                    var el = titleNode as HtmlAttribute;
                    titles[(el as HtmlAttribute).Value] = el;
                }

            titleNodes = htmlDocument.DocumentNode.SelectNodes("/html/head/meta[@name='title']/@content");
            if (titleNodes != null)
                foreach (var titleNode in titleNodes)
                {
                    var el = titleNode as HtmlAttribute;
                    titles[(el as HtmlAttribute).Value] = el;
                }

            return titles.Any() ? titles.OrderBy(c => Math.Abs(c.Key.Length)).Where(c => !string.IsNullOrEmpty(c.Key.Trim())).Select(c => c.Key).FirstOrDefault() : null;
        }

        /// <summary>
        /// Builds the watch point's Blog entity on the first call only, which BlogEntityId guards.
        /// It stores the home page as a BlogPage document and appends the head resources,
        /// robots.txt, a page snapshot and its thumbnail to that same document. It then creates the
        /// entity with site facts and hosting addresses, and maps HostUri to its id, which later
        /// gives posts their parent. The home page is downloaded on every call, even when the
        /// entity already exists.
        /// </summary>
        protected void ProcessBlog(SystemHostWatchPoint systemHostWatchPoint)
        {

            using (var webDocument = WebDocument.DownloadPage(systemHostWatchPoint.Description.HostUri))
            {
                if (!systemHostWatchPoint.Description.BlogEntityId.HasValue)
                {

                    webDocument.Stream.Position = 0;
                    var documentId = _documentStorage.AddDocument(webDocument, "html", "BlogPage");

                    var htmlDocument = WebDocument.CreateHtmlDocument(webDocument);

                    // Every head element with an href is fetched and appended as BlogData when its
                    // content type yields an extension. A failure skips only that element.
                    var rssNodes = htmlDocument.DocumentNode.SelectNodes("/html/head/*[@href]");

                    // The shortest title found on the page replaces the watch point's name;
                    // otherwise the name set from the feed title remains.
                    var blogName = GetBlogTitle(htmlDocument);
                    if (blogName != null && !string.IsNullOrEmpty(blogName))
                        systemHostWatchPoint.Description.Name = blogName;

                    foreach (var node in rssNodes)
                    {
                        try
                        {
                            var link = new Uri(new Uri(systemHostWatchPoint.Description.HostUri), node.Attributes["href"].Value);

                            using (var resourceDocument = WebDocument.DownloadPage(link))
                            {
                                resourceDocument.Stream.Position = 0;
                                var contenttype = ToExtension(resourceDocument.ContentType);

                                if (!string.IsNullOrEmpty(contenttype))
                                    _documentStorage.AppendToDocument(resourceDocument, documentId, node.Attributes["href"].Value, contenttype, "BlogData");
                            }
                        }
                        catch (Exception exc)
                        {
                        }
                    }

                    //Try to locate robots.txt
                    try
                    {
                        // Relative resolution places robots.txt beside the last '/' of HostUri, so
                        // a HostUri with a path does not necessarily point it at the site root.
                        var link = new Uri(new Uri(systemHostWatchPoint.Description.HostUri), "robots.txt");

                        using (var resourceDocument = WebDocument.DownloadPage(link))
                        {
                            resourceDocument.Stream.Position = 0;
                            var contenttype = ToExtension(resourceDocument.ContentType);

                            if (!string.IsNullOrEmpty(contenttype))
                                _documentStorage.AppendToDocument(resourceDocument, documentId, link.AbsolutePath, contenttype, "Robot");
                        }
                    }
                    catch(Exception exc)
                    {
                    }

                    try
                    {
                        // The snapshot program is started with the page address, the output file
                        // and fixed settings (automatic size, JPEG quality 50, no scroll bars, a
                        // 30000 ms browser timeout). WaitForExit is called without a limit. A
                        // missing program or output file is caught below, and only the snapshot is
                        // lost.
                        var tempPngFile = System.IO.Path.GetTempFileName() + ".jpg";

                        var startInfo = new System.Diagnostics.ProcessStartInfo("SiteShoter.exe",
                            string.Format("/URL \"{0}\" /Filename \"{1}\" /BrowserAutoSize {2} /JpegQuality {3} /DisableScrollBars 1 /BrowserTimeout 30000",
                            new Uri(systemHostWatchPoint.Description.HostUri).AbsoluteUri,
                            tempPngFile,
                            1,
                            50));
                        var process = new System.Diagnostics.Process();
                        process.StartInfo = startInfo;
                        process.Start();
                        process.WaitForExit();

                        using (var resourceDocument = System.IO.File.Open(tempPngFile, FileMode.Open))
                        {
                            var img = new Bitmap(resourceDocument);


                            resourceDocument.Position = 0;
                            _documentStorage.AppendToDocument(resourceDocument, documentId, "jpeg", "image/jpeg", "BlogSnapShot", new Uri(systemHostWatchPoint.Description.HostUri),
                                new KeyValuePair<string, string>("Width", img.Width.ToString()),
                                new KeyValuePair<string, string>("Height", img.Height.ToString()),
                                new KeyValuePair<string, string>("PixelFormat", img.PixelFormat.ToString()),
                                new KeyValuePair<string, string>("HorizontalResolution", img.HorizontalResolution.ToString()),
                                new KeyValuePair<string, string>("VerticalResolution", img.VerticalResolution.ToString())
                                );

                            //Now create thumbnail
                            var thumbnailScale = img.Width / 100.0;
                            // Same thumbnail rule as for post images, but applied at any width:
                            // 100 pixels wide, proportional height, at least 30.
                            var thumbnailHeight = (img.Height / thumbnailScale);

                            try
                            {
                                var imageThumbnail = img.GetThumbnailImage(100, (int)Math.Max(Math.Ceiling(thumbnailHeight), 30), null, IntPtr.Zero);

                                using (var thumbnailMemoryStream = new System.IO.MemoryStream())
                                {
                                    imageThumbnail.Save(thumbnailMemoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                    thumbnailMemoryStream.Position = 0;
                                    _documentStorage.AppendToDocument(
                                        thumbnailMemoryStream,
                                        documentId,
                                        "jpeg",
                                        "image/jpeg",
                                        "BlogSnapShotThumbnail",
                                        new Uri(systemHostWatchPoint.Description.HostUri),
                                        new KeyValuePair<string, string>("Width", imageThumbnail.Width.ToString()),
                                        new KeyValuePair<string, string>("Height", imageThumbnail.Height.ToString()),
                                        new KeyValuePair<string, string>("PixelFormat", imageThumbnail.PixelFormat.ToString()),
                                        new KeyValuePair<string, string>("HorizontalResolution", img.HorizontalResolution.ToString()),
                                        new KeyValuePair<string, string>("VerticalResolution", img.VerticalResolution.ToString()));
                                }
                            }
                            catch (Exception exc)
                            {
                                ConsoleHelper.WriteLine(exc, "Failed to create snapshot thumbnail: " + systemHostWatchPoint.Description.HostUri);
                            }

                        }
                        System.IO.File.Delete(tempPngFile);
                    }
                    catch (Exception exc)
                    {
                        ConsoleHelper.WriteLine(exc, "Failed to take snapshot: " + systemHostWatchPoint.Description.HostUri);
                    }


                    // The Blog entity takes its date from the watch point's creation and points at
                    // the home page document.
                    var blogEntity = new BlogEntity
                    {
                        Date = systemHostWatchPoint.Description.Created,
                        Encoding = systemHostWatchPoint.Description.Encoding,
                        Type = BlogEntityType.Blog,
                        WatchPointId =systemHostWatchPoint.Description.Id,
                        Uri = systemHostWatchPoint.Description.HostUri,
                        ParentId = null,
                        Id = _entityStorage.NextId(),
                        DocumentId = documentId
                    };

                    //Locate entities

                    var elements = new List<BaseBlogElement>();
                    // A fixed element list: SubTitle, Version and WebMaster are empty strings and
                    // SiteMap is null. The other values come from the watch point description,
                    // which polling and ProcessUnknowns fill.
                    elements.Add(new BlogElement { Type = "Title", Value = systemHostWatchPoint.Description.Name,  });
                    elements.Add(new BlogElement { Type = "SubTitle", Value = "" });
                    elements.Add(new BlogElement { Type = "StatusCode", Value = webDocument.StatusCode });
                    elements.Add(new BlogElement { Type = "Platform", Value = systemHostWatchPoint.Description.Generator });
                    elements.Add(new BlogElement { Type = "Version", Value = "" });
                    elements.Add(new BlogElement { Type = "Language", Value = systemHostWatchPoint.Description.Language });
                    elements.Add(new BlogElement { Type = "WebMaster", Value = "" });
                    elements.Add(new BlogElement { Type = "SiteMap", Value = null });
                    elements.Add(new BlogElement { Type = "Description", Value = systemHostWatchPoint.Description.Description });
                    elements.Add(new BlogElement { Type = "Encoding", Value = systemHostWatchPoint.Description.Encoding });

                    try
                    {
                        // Adds one HostingIp element per address DNS returns for the host name. A
                        // lookup failure leaves all of them out.
                        foreach(var ipAddresses in System.Net.Dns.GetHostAddresses(new Uri(systemHostWatchPoint.Description.HostUri).DnsSafeHost))
                        {
                            elements.Add(new BlogElement { Type = "HostingIp", Value = ipAddresses.ToString() });
                    }
                    }
                    catch(Exception exc)
                    {
                    }

                    blogEntity.Elements = elements.ToArray();

                     // The entity is stored, HostUri is recorded and mapped to its id, and the
                     // entity is indexed. BlogEntityId is set last, so an exception before that
                     // point makes the next poll build the entity again.
                     _entityStorage.AddEntity(blogEntity);
                    systemHostWatchPoint.AddLink(blogEntity.Uri);
                    systemHostWatchPoint.AssignValueToLink(blogEntity.Uri, blogEntity.Id);
                      _entitySearchEngine.Add(blogEntity);

                    systemHostWatchPoint.Description.BlogEntityId = blogEntity.Id;
                    _watchpointSearchEngine.Update(systemHostWatchPoint.Description);
                }
                else
                    _entityStorage.GetEntity(systemHostWatchPoint.Description.BlogEntityId.Value);

            }
        }
        #endregion

        #region Entity Search
        public BlogEntity[] GetLatestEntities(int takeCount)
        {
            return _entityStorage.GetLatestEntities(takeCount);
        }
        /// <summary>
        /// Runs the query on the entity index and copies the response field by field into the
        /// contract type. The watch point, host and address-state search methods do the same for
        /// their own indexes.
        /// </summary>
        public BlogSearchResponse SearchEntities(BELROREN.Search.Library.Search.SearchRequest request)
        {
            var response = _entitySearchEngine.Search(request);
            return new BlogSearchResponse
            {
                Created = response.Created,
                Facets = response.Facets,
                HitTotal = response.HitTotal,
                IndexTotal = response.IndexTotal,
                LastId = response.LastId,
                QueryTime = response.QueryTime,
                SearchFields = response.SearchFields,
                Matches = response.Matches.Select(c => new BlogSearchMatch
                {
                    Identifier = c.Identifier,
                    Index = c.Index,
                    Object = c.Object,
                    Score = c.Score,
                    TypeOf = c.TypeOf
                }).ToList()
            };
        }
        #endregion

        #region Watchpoint Search
        public WatchpointSearchResponse SearchWatchPoints(BELROREN.Search.Library.Search.SearchRequest request)
        {
            var response = _watchpointSearchEngine.Search(request);
            return new WatchpointSearchResponse
            {
                Created = response.Created,
                Facets = response.Facets,
                HitTotal = response.HitTotal,
                IndexTotal = response.IndexTotal,
                LastId = response.LastId,
                QueryTime = response.QueryTime,
                SearchFields = response.SearchFields,
                Matches = response.Matches.Select(c => new WatchpointSearchMatch
                {
                    Identifier = c.Identifier,
                    Index = c.Index,
                    Object = c.Object,
                    Score = c.Score,
                    TypeOf = c.TypeOf
                }).ToList()
            };
        }
        #endregion

        #region Host Search
        public HostSearchResponse SearchHosts(BELROREN.Search.Library.Search.SearchRequest request)
        {
            var response = _hostSearchEngine.Search(request);
            return new HostSearchResponse
            {
                Created = response.Created,
                Facets = response.Facets,
                HitTotal = response.HitTotal,
                IndexTotal = response.IndexTotal,
                LastId = response.LastId,
                QueryTime = response.QueryTime,
                SearchFields = response.SearchFields,
                Matches = response.Matches.Select(c => new HostSearchMatch
                {
                    Identifier = c.Identifier,
                    Index = c.Index,
                    Object = c.Object,
                    Score = c.Score,
                    TypeOf = c.TypeOf
                }).ToList()
            };
        }
        #endregion

        #region Not implemented
        /// <summary>
        /// Copies only the listed settings onto the stored description; names, addresses and rules
        /// are kept. The index is updated only when the description reports a change, and an
        /// unknown id returns null.
        /// </summary>
        public WatchPointDescription UpdateWatchPoint(WatchPointDescription watchPointDescription)
        {
            var result = _hostStorage.GetWatchPoint(watchPointDescription.Id);
            if (result == null)
                return null;

            result.Language = watchPointDescription.Language;
            result.State = watchPointDescription.State;
            result.PostImageSnapShot = watchPointDescription.PostImageSnapShot;
            result.BlogImageSnapShot = watchPointDescription.BlogImageSnapShot;
            result.CommentImageSnapShot = watchPointDescription.CommentImageSnapShot;
            result.DumpFiles = watchPointDescription.DumpFiles;
            result.SchedulePollEvery = watchPointDescription.SchedulePollEvery;
            result.NextPoll = watchPointDescription.NextPoll;

            if (result.Changed)
            {
                _watchpointSearchEngine.Update(result);
            }

            return result;
        }
        /// <summary>
        /// The index entry is deleted by id before the storage lookup. An id unknown to storage is
        /// therefore still removed from the index, and the call returns false.
        /// </summary>
        public bool DeleteWatchPoint(int watchpointId)
        {
             _watchpointSearchEngine.Delete(new WatchPointDescription { Id = watchpointId});
              var watchpoint = _hostStorage.GetWatchPoint(watchpointId);
            if (watchpoint == null)
                return false;

            var result = _hostStorage.DeleteWatchPoint(watchpoint.Id);
            return result;
        }

        /// <summary>
        /// Copies the editable fields (state, user agent, owner) onto the stored description.
        /// Returns null for an unknown id.
        /// </summary>
        public SystemHostDescription UpdateHost(UserInfo userInfo, SystemHostDescription hostDescription)
        {
            var host = _hostStorage.GetHost(hostDescription.Id);
            if (host == null)
                return null;

            var result = host.Description;
            result.State = hostDescription.State;
            result.OverrideUserAgent = hostDescription.OverrideUserAgent;
            result.Owner = hostDescription.Owner;

            if (result.Changed)
            {
                _hostSearchEngine.Update(result);
            }

            return result;
        }

        /// <summary>
        /// Removes the host and its watch points from the indexes and the host from storage.
        /// </summary>
        public bool DeleteHost(UserInfo userInfo, int hostId)
        {
            // The host's index entry is deleted before the storage lookup, so it goes even when
            // the call returns false.
            _hostSearchEngine.Delete(new SystemHostDescription { Id = hostId });
            var host = _hostStorage.GetHost(hostId);
            if (host == null)
                return false;

            foreach (var watchpoint in host.WatchPoints.ToArray())
                _watchpointSearchEngine.Delete(watchpoint.Description);

            return _hostStorage.RemoveHost(hostId);
        }

        /// <summary>
        /// Clears the last error and makes the watch point due now. With reCreateRules its rules
        /// are dropped and the host is analyzed again, as for a new watch point; otherwise it is
        /// Ready.
        /// </summary>
        public void ResetWatchPointById(int id, bool reCreateRules)
        {
            var watchpoint = _hostStorage.GetSystemWatchPoint(id);
            if (watchpoint == null)
                return;

            watchpoint.Description.LastExecutionMessage = null;
            watchpoint.Description.LastExceptionType = null;
            watchpoint.Description.NextPoll = DateTime.Now;

            if (reCreateRules)
            {
                watchpoint.Rules = new Rule[0];
                watchpoint.CommentRules = new Rule[0];
                watchpoint.Description.State = SystemWatchPointState.New;

                var lockTaken = false;
                try
                {
                    // Unlike ProcessUnknowns, this uses the indexer, so an existing entry for the
                    // same job id is overwritten with this watch point.
                    Monitor.Enter(_watchPointToJobsMapping, ref lockTaken);

                    var analyzeHost = Host.Create(watchpoint.Description.HostUri);
                    var jobId = HostAnalyzer.AnalyzeHost(analyzeHost, new[] { watchpoint.Description.Uri }, null);

                    if (jobId != -1)
                        _watchPointToJobsMapping[jobId] = watchpoint;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(_watchPointToJobsMapping);
                }
            }
            else
                watchpoint.Description.State = SystemWatchPointState.Ready;

            _watchpointSearchEngine.Update(watchpoint.Description);
        }

        /// <summary>
        /// Indexes the stored entity again.
        /// </summary>
        public void ResetEntityById(int id)
        {
            var entity = _entityStorage.GetEntity(id);
            if (entity != null)
                _entitySearchEngine.Update(entity);
        }

        public StorageInfo GetDocumentStorage(int documentId)
        {
            return _documentStorage.GetStorageInfo(documentId);
        }

        public byte[] GetDocument(int documentId, string filename)
        {
            return _documentStorage.GetFile(documentId, filename);
        }

        /// <summary>
        /// Builds a MetsDocment for one entity. The ids and type come from the stored entity, and
        /// the XML comes from FtpPublisher, which reads the entity, watch point and document
        /// storage folders. When FtpPublisher returns false, MetsXml and MD5 stay unset.
        /// </summary>
        public MetsDocment GetMetsDocument(int entityId)
        {
            var result = new MetsDocment();
            result.Id = entityId;
            var blogEntity = GetEntity(entityId);
            result.WatchPointId = blogEntity.WatchPointId;
            result.BinaryDocumentId = blogEntity.DocumentId;
              result.ParentEntityId =blogEntity.ParentId;
            result.Type = blogEntity.Type.ToString();

             // The export reads the watch point's description from disk, which the host storage
             // otherwise writes only every five minutes.
             _hostStorage.Save();
             using (var memoryStream = new System.IO.MemoryStream())
             {
                 // ProcessDocument receives the entity id, the entity documents folder, the watch
                 // points folder, the document storage root and its folder size. It writes into
                 // memoryStream, and its result decides whether the XML is read.
                 if (FtpPublisher.ProcessDocument(entityId,
                     Path.Combine(_entityStorage.RootStorage, "documents"),
                   Path.Combine(_hostStorage.RootStorage, "watchpoints"),
                     _documentStorage.RootStorage,
                     memoryStream, _documentStorage.FolderSize))
                 {
                     // Rewound so that the reader starts at the beginning of what ProcessDocument
                     // wrote. The MD5 is computed over the text that was read.
                     memoryStream.Position = 0;
                     var reader = new System.IO.StreamReader(memoryStream);
                     result.MetsXml = reader.ReadToEnd();
                     result.MD5 = Library.Core.Checksum.StringMD5(result.MetsXml);
                 }
             }
            return result;
        }

        /// <summary>
        /// Collects process, machine, storage and pool figures as name and value strings. The two
        /// WMI queries add one CPU:Usage item per processor object and four memory items per
        /// operating system object.
        /// </summary>
        public SystemStatus GetStatus()
        {
            var result = new SystemStatus();
            result.Created = DateTime.Now;
            // The name is the working directory's last folder name. Because
            // GetFileNameWithoutExtension is used, a folder name containing a dot loses its last
            // dot and what follows it.
            result.Name = Path.GetFileNameWithoutExtension(System.Environment.CurrentDirectory);

            result.StatusItems = new List<SystemStatusItem>();
            // PagedMemorySize64 is in bytes, so LongToSize starts at index 0, which is B.
            result.StatusItems.Add(new SystemStatusItem() { Name = "Memory usage", Value = LongToSize(System.Diagnostics.Process.GetCurrentProcess().PagedMemorySize64,0)});
            result.StatusItems.Add(new SystemStatusItem() { Name = "Threads" , Value = System.Diagnostics.Process.GetCurrentProcess().Threads.Count.ToString()});
            result.StatusItems.Add(new SystemStatusItem() { Name = "Total Processor Time", Value = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime.ToString() });
            result.StatusItems.Add(new SystemStatusItem() { Name = "Processor Count", Value = System.Environment.ProcessorCount.ToString() });
            result.StatusItems.Add(new SystemStatusItem() { Name = "Uptime", Value = TimeSpan.FromMilliseconds(System.Environment.TickCount).ToString() });
            result.StatusItems.Add(new SystemStatusItem() { Name = "Machine Name", Value = System.Environment.MachineName});
            result.StatusItems.Add(new SystemStatusItem() { Name = "Process Name", Value = System.Diagnostics.Process.GetCurrentProcess().ProcessName });
            result.StatusItems.Add(new SystemStatusItem() { Name = "Unknowns", Value = _hostStorage.GetUnknowns().Count().ToString()});
            result.StatusItems.Add(new SystemStatusItem() { Name = "Host Count", Value = _hostStorage.Count.ToString() });
            result.StatusItems.Add(new SystemStatusItem() { Name = "Document Max Id", Value = _documentStorage.MaxId.ToString() });

            result.StatusItems.Add(new SystemStatusItem() { Name = "Threads:Unknown", Value = _unknownThreads.Threads.Count.ToString() });
            result.StatusItems.Add(new SystemStatusItem() { Name = "Threads:Poll", Value = _pollThreads.Threads.Count.ToString() });
            result.StatusItems.Add(new SystemStatusItem() { Name = "Threads:Rule", Value = _ruleThreads.Threads.Count.ToString() });

            var query = new WqlObjectQuery("SELECT * FROM Win32_Processor");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            foreach (ManagementObject queryObj in searcher.Get())
            {
                result.StatusItems.Add(new SystemStatusItem() { Name = "CPU:Usage", Value = Convert.ToInt32(queryObj["LoadPercentage"]).ToString() });
            }


            ObjectQuery os_query = new ObjectQuery("SELECT * FROM CIM_OperatingSystem");
            ManagementObjectSearcher os_searcher = new ManagementObjectSearcher(os_query);
            foreach (ManagementObject queryObj in os_searcher.Get())
            {
                // These WMI memory values are in kilobytes, so LongToSize starts at index 1, which
                // is KB.
                result.StatusItems.Add(new SystemStatusItem() { Name = "Memory:Total Visible Memory Size", Value = LongToSize(Convert.ToInt64(queryObj["TotalVisibleMemorySize"]),1) });
                result.StatusItems.Add(new SystemStatusItem() { Name = "Memory:Total Virtual Memroy Size", Value = LongToSize(Convert.ToInt64(queryObj["TotalVirtualMemorySize"]), 1) });
                result.StatusItems.Add(new SystemStatusItem() { Name = "Memory:Free Physical Memory", Value =LongToSize(Convert.ToInt64(queryObj["FreePhysicalMemory"]), 1) });
                result.StatusItems.Add(new SystemStatusItem() { Name = "Memory:Free Virtual Memory", Value = LongToSize(Convert.ToInt64(queryObj["FreeVirtualMemory"]), 1) });
            }
            
            return result;
        }

        /// <summary>
        /// Divides by 1024 until the value is below 500, then prints it with up to two decimals and
        /// units[index]. Example: 1536 with index 0 gives 1.5 KB; 8000000 with index 1 becomes
        /// 7812.5 and then 7.63 GB. Past PB, or with a starting index of 6 or more, it returns the
        /// raw number followed by Unknown.
        /// </summary>
        public static string LongToSize(long value, int index = 0)
        {
            var current = (double)value;
            var units = new[] { "B", "KB", "MB", "GB", "TB", "PB" };

            while (index < units.Length)
            {
                if (current < 500)
                    return string.Format("{0:0.##} {1}", current, units[index]);

                current = current / 1024;
                index++;
            }

            return value + " Unknown";
        }
        /// <summary>
        /// Looks a state up by its FromUri alone. A null result means no state has been recorded
        /// for the address.
        /// </summary>
        public UriState GetUriState(string fromUri)
        {
            return _uriState.Get(new UriState
            {
                FromUri = fromUri
            });
        }
        public UriStateSearchResponse SearchUriState(BELROREN.Search.Library.Search.SearchRequest request)
        {
            var response = _uriState.Search(request);
            return new UriStateSearchResponse
            {
                Created = response.Created,
                Facets = response.Facets,
                HitTotal = response.HitTotal,
                IndexTotal = response.IndexTotal,
                LastId = response.LastId,
                QueryTime = response.QueryTime,
                SearchFields = response.SearchFields,
                Matches = response.Matches.Select(c => new UriStateSearchMatch
                {
                    Identifier = c.Identifier,
                    Index = c.Index,
                    Score = c.Score,
                    TypeOf = c.TypeOf,
                    Object = c.Object
                }).ToList()
            };
        }

        #endregion

        #region Attributes

        /// <summary>
        /// These indexes get their paths in the constructor and are opened by Initialize. The
        /// methods of this class add or update entries after each storage change.
        /// </summary>
        private SearchEngineCore<BlogEntity> _entitySearchEngine;
        private SearchEngineCore<SystemHostDescription> _hostSearchEngine;
        private SearchEngineCore<WatchPointDescription> _watchpointSearchEngine;

        /// <summary>
        /// The address-state index: one record per address. It also serves as the queue of pages
        /// waiting for a rule that matches them.
        /// </summary>
        private SearchEngineCore<BELROREN.Crawler.Library.Contracts.UriState> _uriState;

        /// <summary>
        /// The storages hold the records themselves: entities, binary documents by numeric id, and
        /// hosts with their watch points and unknown addresses.
        /// </summary>
        private readonly DocumentStorage _documentStorage;
        private readonly EntityStorage _entityStorage;
        private readonly HostStorage _hostStorage;


        /// <summary>
        /// One pool per background callback. GetStatus reports how many threads each pool holds.
        /// </summary>
        private readonly WorkerThreadPool _pollThreads;
        private readonly WorkerThreadPool _ruleThreads;
        private readonly WorkerThreadPool _unknownThreads;
        private HostAnalyzer _hostAnalyzer;

        #endregion

    }
}
