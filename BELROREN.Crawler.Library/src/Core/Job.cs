/*
 * Holds the URI that was requested, the URI of the response, and an optional parent document id.
 */
using System;

namespace BELROREN.Crawler.Library.Core
{
    public class Job
    {
        #region Properties

        public int? ParentDocumentId { get; set; }

        public Uri RequestUri { get; set; }

        public Uri ResponseUri { get; set; }

        #endregion
    }
}
