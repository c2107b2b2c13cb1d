/*
 * A second IHostManager implementation with no state of its own. AddUri(Uri) returns without doing
 * anything, and the other members throw NotImplementedException when called.
 */
using System;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Core
{
    public class HostManager2 : IHostManager
    {
        #region IWorkerManager Members

        public void AddDocument(DocumentDescription description)
        {
            throw new System.NotImplementedException();
        }

        public void AddUri(UriDescription toUriDescription, params UriDescription[] fromUriDescription)
        {
            throw new NotImplementedException();
        }

        public UriDescriptionBatch GetBatch(IWorker iWorker)
        {
            throw new System.NotImplementedException();
        }

        public LinkFilter[] GetLinkFilters(string host)
        {
            throw new System.NotImplementedException();
        }

        public ContentFilter[] GetContentFilters(string host)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #region IHostManager Members

        public void AddUri(Uri uri)
        {

        }

        public void AddWatchPoint(WatchPoint watchPoint)
        {
            throw new NotImplementedException();
        }


        public HostRegistration RegisterHost(Host host)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
