/*
 * Declares the WCF service for a host manager: it takes documents, uris and watch points, hands
 * out uri batches to a remote endpoint, returns link and content filters by host name, and
 * registers hosts and their rule sets.
 */
using System.ServiceModel;
using BELROREN.Crawler.Library.Core;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Contracts
{
    /// <summary>
    /// Contract providing methods to interact with the manager class for a host
    /// </summary>
    [ServiceContract]
    public interface IHostManagerContract:IServiceHost
    {
        [OperationContract]
        void AddDocument(DocumentDescription description);
        [OperationContract]
        void AddUri(UriDescription toUriDescription, params UriDescription[] fromUriDescription);
        [OperationContract]
        UriDescriptionBatch GetBatch(RemoteEndpoint endpoint);
        [OperationContract]
        LinkFilter[] GetLinkFilters(string host);

        [OperationContract]
        ContentFilter[] GetContentFilters(string host);

        [OperationContract]
        void AddWatchPoint(WatchPoint watchPoint);

        [OperationContract]
        BELROREN.Crawler.Library.Core.HostRegistration RegisterHost(Host host);

        [OperationContract]
        BELROREN.Crawler.Library.Core.HostRegistration[] GetHostRegistrations();

        /// <summary>
        /// WCF needs a distinct name for each operation, so this AddUri overload is exposed as
        /// AddSystemUri.
        /// </summary>
        [OperationContract(Name = "AddSystemUri")]
        void AddUri(System.Uri uri);

        [OperationContract]
        void RegisterRuleSet(Host host, RuleSet ruleSet);
    }
}
