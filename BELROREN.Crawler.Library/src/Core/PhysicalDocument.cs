/*
 * Models one fetched document at a URI as a container of LogicalDocuments plus the Links found in
 * it. Logical documents are made only through CreateLogicalDocument, which records each one.
 * Enumerating the physical document yields them in creation order, and each logical document in
 * turn builds TextBlocks.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace BELROREN.Crawler.Library.Core
{
    public class PhysicalDocument : IEnumerable<LogicalDocument>
    {
        #region Fields

        private readonly List<LogicalDocument> _logicalDocuments;

        #endregion

        #region Properties

        public Uri Uri { get; set; }

        /// <summary>
        /// A public field rather than a property, set to an empty list by the constructor so
        /// callers can add links at once.
        /// </summary>
        public List<Link> Links;

        #endregion

        #region Constructors

        public PhysicalDocument(Uri uri)
        {
            Uri = uri;
            _logicalDocuments = new List<LogicalDocument>();
            Links = new List<Link>();
        }

        #endregion

        #region Methods

        public LogicalDocument CreateLogicalDocument()
        {
            var temp = new LogicalDocument();
            _logicalDocuments.Add(temp);
            return temp;
        }

        #endregion
        #region IEnumerable Members

        public IEnumerator<LogicalDocument> GetEnumerator()
        {
            return _logicalDocuments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
