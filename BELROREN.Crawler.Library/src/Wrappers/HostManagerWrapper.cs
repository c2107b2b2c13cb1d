/*
 * Exposes a HostManager as a WCF service. Every contract member forwards to the wrapped instance,
 * and one service instance serves all calls, so every client sees the same host registrations,
 * queue and filters. The HostManager must be supplied through the constructor or the property
 * before any call arrives.
 */
using System;
using System.Linq;

namespace BELROREN.Crawler.Library.Wrappers
{
    using System.ServiceModel;
    using BELROREN.Crawler.Library.Contracts;
    using BELROREN.Crawler.Library.Core;
    using BELROREN.WCF.Communication;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class HostManagerWrapper : IHostManagerContract, IServiceHost
    {
       #region Properties

        public HostManager HostManager { get; set; }

        #endregion

        #region Constructors

        public HostManagerWrapper(HostManager hostManager)
        {
            HostManager = hostManager;
        }

        #endregion

        #region IWorkerManagerContract Members

        public void AddDocument(DocumentDescription description)
        {
            this.HostManager.AddDocument(description);
        }

        public void AddUri(UriDescription toUriDescription, params UriDescription[] fromUriDescription)
        {
            HostManager.AddUri(toUriDescription, fromUriDescription);
        }

        /// <summary>
        /// The caller's endpoint is wrapped in a WorkerClient, so HostManager receives an IWorker
        /// that can call back to that endpoint over WCF.
        /// </summary>
        public UriDescriptionBatch GetBatch(RemoteEndpoint endpoint)
        {
            return HostManager.GetBatch(new WorkerClient(endpoint));
        }

        /// <summary>
        /// Reads FilterManager directly instead of going through HostManager.GetLinkFilters; both
        /// paths reach the same FilterManager lookup.
        /// </summary>
        public LinkFilter[] GetLinkFilters(string host)
        {
            return this.HostManager.FilterManager.GetLinkFilters(host);
        }

        public ContentFilter[] GetContentFilters(string host)
        {
            return this.HostManager.FilterManager.GetContentFilters(host);
        }
        #endregion

        #region IHostManager Members

        public void AddWatchPoint(WatchPoint watchPoint)
        {
            HostManager.AddWatchPoint(watchPoint);
        }

        public HostRegistration RegisterHost(Host host)
        {
            return HostManager.RegisterHost(host);
        }

        public HostRegistration[] GetHostRegistrations()
        {
            return HostManager.GetHostRegistrations();
        }

        public void AddUri(Uri uri)
        { 
            HostManager.AddUri(uri);
        }

        public void RegisterRuleSet(Host host, RuleSet ruleSet)
        {
            HostManager.RegisterRuleSet(host, ruleSet);
        }

        /// <summary>
        /// Reports the version of the assembly that defines the HostManager's runtime type.
        /// </summary>
        public String Version()
        {
            return HostManager.GetType().Assembly.GetName().Version.ToString();
        }

        #endregion
    }
}
