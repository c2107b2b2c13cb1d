/*
 * Keeps link filters and content filters per host name in two separate maps. Callers register
 * filters with the Add methods and read them back with the Get methods, which HostManager and
 * HostManagerWrapper use to answer filter requests for a host. Host keys use the default ordinal
 * string comparer, so names that differ only in case become different entries.
 */
using System;
using System.Collections.Generic;

namespace BELROREN.Crawler.Library.Core
{
    public class FilterManager
    {
        #region Fields

        private readonly Dictionary<String, List<LinkFilter>> _linkFilters;
        private readonly Dictionary<String, List<ContentFilter>> _contentFilters;

        #endregion

        #region Constructors

        public FilterManager()
        {
            _linkFilters = new Dictionary<String, List<LinkFilter>>();
            _contentFilters = new Dictionary<String, List<ContentFilter>>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the host's list on first use, even when no filters are passed, and appends them
        /// in argument order. Duplicates are kept, and a null host throws from the dictionary.
        /// </summary>
        public void AddLinkFilter(String host, params LinkFilter[] linkFilters)
        {
            if (!_linkFilters.ContainsKey(host)) _linkFilters.Add(host, new List<LinkFilter>());
            foreach (var linkFilter in linkFilters) _linkFilters[host].Add(linkFilter);
        }

        public void AddContentFilter(String host, params ContentFilter[] contentFilters)
        {
            if (!_contentFilters.ContainsKey(host)) _contentFilters.Add(host, new List<ContentFilter>());
            foreach (var contentFilter in contentFilters) _contentFilters[host].Add(contentFilter);
        }

        /// <summary>
        /// Returns a new array copied from the stored list, so callers can't alter the stored
        /// filters through it. An unknown host gives an empty array rather than null.
        /// </summary>
        public LinkFilter[] GetLinkFilters(String host)
        {
            var output = new List<LinkFilter>();
            if (_linkFilters.TryGetValue(host, out output))
                return output.ToArray();
            else
                return new LinkFilter[] { };
        }

        public ContentFilter[] GetContentFilters(String host)
        {
            var output = new List<ContentFilter>();
            if (_contentFilters.TryGetValue(host, out output))
                return output.ToArray();
            else
                return new ContentFilter[] { };
        }

        #endregion
    }
}
