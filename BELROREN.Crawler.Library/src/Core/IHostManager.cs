/*
 * Declares the in-process host manager; it matches IHostManagerContract, except that GetBatch
 * takes an IWorker, not an endpoint, and it lacks GetHostRegistrations and RegisterRuleSet.
 */
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Core
{
    public interface IHostManager
    {

        void AddDocument(DocumentDescription description);

        void AddUri(UriDescription toUriDescription, params UriDescription[] fromUriDescription);

        UriDescriptionBatch GetBatch(IWorker iWorker);

        LinkFilter[] GetLinkFilters(string host);

        ContentFilter[] GetContentFilters(string host);

        void AddUri(System.Uri uri);

        void AddWatchPoint(WatchPoint watchPoint);

        HostRegistration RegisterHost(Host host);
    }
}
