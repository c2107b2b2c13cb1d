/*
 * Describes one watched entry point: its known page URIs, when it is next due, the link filters
 * that decide which URIs belong to it, and the WatchPoint it wraps. HostGroup sets Next when a URI
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;

namespace BELROREN.Crawler.Library.Core
{
    public class HostWatchPoint
    {
        #region Properties

        public Uri Entry { get; set; }

        public HashSet<Uri> PageUris { get; set; }

        public DateTime Next { get; set; }

        public List<LinkFilter> LinkFilters { get; set; }

        public WatchPoint WatchPoint { get; set; }

        #endregion

        #region Methods

        public void AddPageUri(Uri uri)
        {
            PageUris.Add(uri);
        }

        public void RecalculateLinkFilter()
        {

        }

        /// <summary>
        /// True when any filter's Match pattern is found anywhere in the URI's string form, with no
        /// anchoring. LinkFilters must be assigned first, since nothing here creates it, and an
        /// empty list matches nothing.
        /// </summary>
        public bool IsMatch(Uri uri)
        {
            foreach (var linkFilter in LinkFilters)
                if (Regex.IsMatch(uri.ToString(), linkFilter.Match))
                    return true;
            return false;
        }

        #endregion
    }
}
