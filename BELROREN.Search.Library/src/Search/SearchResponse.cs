/*
 * Describes one search result: creation time, query duration, matches, index and hit totals,
 * searched fields and facet counts. WordSearchMatchResponse fixes the element type to WordField
 * and adds nothing.
 */
using BELROREN.Search.Library.Core;
using System;
using System.Collections.Generic;

namespace BELROREN.Search.Library.Search
{
    public class SearchResponse<T>
    {
        public DateTime Created { get; set; }
        public TimeSpan QueryTime { get; set; }
        public List<SearchMatch<T>> Matches { get; set; }
        public int IndexTotal { get; set; }
        public int HitTotal { get; set; }
        public int LastId { get; set; }
        public List<SearchField> SearchFields { get; set; }
        public List<FacetGroup> Facets { get; set; }
    }

    public class WordSearchMatchResponse:SearchResponse<WordField>
    {
    }
}
