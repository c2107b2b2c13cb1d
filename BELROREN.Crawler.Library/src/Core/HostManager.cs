/*
 * Holds host-side state: a queue of pending URIs, a map from each host to its registration, and a
 * FilterManager, all offered through IHostManager. GetBatch turns queued entries into a fresh
 * batch for the calling worker. A host is registered once and may then have a rule set attached.
 * Filter requests are answered by delegating to FilterManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROREN.Crawler.Library.Core
{
    using BELROREN.WCF.Communication;
    using BELROREN.Console.Helper;

    public class HostManager : IHostManager
    {
        #region Fields

        private HashSet<Host> _hostsToRegister;
        private SystemQueue _systemQueue;
        private Dictionary<Host, HostRegistration> _hostRegistrations;
        #endregion

        #region Properties

        public SystemQueue SystemQueue
        {
            get { return _systemQueue; }
        }

        public FilterManager FilterManager { get; set; }

        #endregion

        #region Constructors

        public HostManager()
        {
            _hostRegistrations = new Dictionary<Host, HostRegistration>();
            _systemQueue = new SystemQueue();
            _hostsToRegister = new HashSet<Host>();
            this.FilterManager = new FilterManager();
        }

        #endregion

        #region IWorkerManager Members

        public void AddDocument(DocumentDescription description)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Exposes the live set itself, so callers can add or remove hosts directly.
        /// </summary>
        public HashSet<Host> HostsToRegister
        {
            get { return _hostsToRegister; }
        }

        #endregion

        #region IHostManager Members

        public Boolean ProcessData()
        {
            return false;
        }

        public void AddUri(Uri uri)
        {

        }

        public void AddUri(UriDescription toUriDescription, params UriDescription[] fromUriDescription)
        {

        }

        /// <summary>
        /// Asks SystemQueue for 10 entries and copies each into a new UriDescription, so the batch
        /// holds new description objects rather than the queued entries. Every copy starts in
        /// status New, and the batch is created Ready with priority 0 and both timestamps set to
        /// now.
        /// </summary>
        public UriDescriptionBatch GetBatch(IWorker iWorker)
        {
            var output = this.SystemQueue.Dequeue(10);

            // The query is lazy; ToArray below runs it once, after the dequeue has already
            // happened.
            var seed = from p in output
                       select new UriDescription
                       {
                           Created = p.Created,
                           Uri = p.Uri,
                           Depth = p.Depth,
                           PageType = p.PageType,
                           Status = UriDescriptionStatus.New
                       };

            var desc = new BatchDescription
            {
                Created = DateTime.Now,
                Modified = DateTime.Now,
                Priority = 0,
                Status = UriDescriptionBatchStatus.Ready
            };

            var batch = new UriDescriptionBatch
            {
                Description = desc,
                Uris = seed.ToArray()
            };
            return batch;
        }

        public LinkFilter[] GetLinkFilters(string host)
        {
            return this.FilterManager.GetLinkFilters(host);
        }

        public ContentFilter[] GetContentFilters(string host)
        {
            return this.FilterManager.GetContentFilters(host);
        }

        public void AddWatchPoint(WatchPoint watchPoint)
        {

        }

        /// <summary>
        /// Only the first call for a host creates a registration: it is stored in state New and
        /// logged in yellow. Later calls with an equal Host return that same stored object
        /// unchanged, where equality is whatever Host defines for dictionary keys.
        /// </summary>
        public HostRegistration RegisterHost(Host host)
        {
            HostRegistration output;

            if (!_hostRegistrations.TryGetValue(host, out output))
            {
                output = new HostRegistration
                {
                    Created = DateTime.Now,
                    Host = host,
                    State = HostRegistrationState.New
                };
                _hostRegistrations.Add(host, output);
                ConsoleHelper.WriteLine(ConsoleColor.Yellow, "Registered a new host: {0}", host.Name);
            }

            return output;
        }

        /// <summary>
        /// Returns a snapshot array. Registrations added afterwards are not in it, but each element
        /// is the stored object itself.
        /// </summary>
        public HostRegistration[] GetHostRegistrations()
        {
            return _hostRegistrations.Values.ToArray();
        }

        /// <summary>
        /// Only hosts already returned by RegisterHost can take a rule set. For any other host the
        /// call does nothing and reports nothing, and a second call for the same host replaces the
        /// earlier rule set.
        /// </summary>
        public void RegisterRuleSet(Host host, RuleSet ruleSet)
        {
            HostRegistration tempHostRegistration;

            if (_hostRegistrations.TryGetValue(host, out tempHostRegistration))
            {
                tempHostRegistration.RuleSet = ruleSet;
            }

        }

        #endregion
    }
}
