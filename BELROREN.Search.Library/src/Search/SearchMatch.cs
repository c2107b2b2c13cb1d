/*
 * Result holders. SearchMatch<T> wraps one hit with its object, score, position, identifier and
 * type name. WordSearchResponse and WordMatch repeat the shapes of SearchResponse<T> and
 * SearchMatch<T>, with the element type fixed to WordField.
 */
using System;
using System.Collections.Generic;
using BELROREN.Search.Library.Core;

namespace BELROREN.Search.Library.Search
{
    public class SearchMatch<T>
    {
        public T Object { get; set; }
        public double Score { get; set; }
        public int Index { get; set; }
        public string Identifier { get; set; }
        public string TypeOf { get; set; }
    }

    public class WordSearchResponse
    {
        public DateTime Created { get; set; }
        public TimeSpan QueryTime { get; set; }
        public List<WordMatch> Matches { get; set; }
        public int IndexTotal { get; set; }
        public int HitTotal { get; set; }
        public int LastId { get; set; }
        public List<SearchField> SearchFields { get; set; }
        public List<FacetGroup> Facets { get; set; }
    }

    public class WordMatch
    {
        /// <summary>
        /// Holds one dictionary record, a term and the field it came from.
        /// </summary>
        public WordField Object { get; set; }
        public double Score { get; set; }
        public int Index { get; set; }
        public string Identifier { get; set; }
        public string TypeOf { get; set; }
    }
}
