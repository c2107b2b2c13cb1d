// Stands in for SimpleFacetedSearch of the Lucene.Net 2.9 contrib, which has no Lucene.Net 4.8 build. Written from its
// one caller (SearchEngineCore.Search): for the hits of a query it counts the documents per indexed value of the
// given fields (per combination of values, joined by "|", when several fields are given), in term order.
using System;
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Index;

namespace Lucene.Net.Search
{
    public class SimpleFacetedSearch
    {
        private readonly IndexReader _reader;
        private readonly string[] _groupByFields;

        public SimpleFacetedSearch(IndexReader reader, string[] groupByFields)
        {
            _reader = reader;
            _groupByFields = groupByFields;
        }

        /// <summary>Counts the facets of the query's hits; the documents themselves are not returned.</summary>
        public Hits Search(Query query, int maxDocPerGroup)
        {
            var hits = new HashSet<int>(new IndexSearcher(_reader).Search(query, Math.Max(1, _reader.MaxDoc)).ScoreDocs.Select(c => c.Doc));
            var values = _groupByFields.Select(f => ValuesPerDocument(f, hits)).ToList();
            var counts = new SortedDictionary<string, long>(StringComparer.Ordinal);
            foreach (var doc in hits)
            {
                IEnumerable<string> names = new[] { "" };
                foreach (var fieldValues in values)
                {
                    List<string> docValues;
                    if (!fieldValues.TryGetValue(doc, out docValues))
                        docValues = new List<string>();
                    names = names.SelectMany(n => docValues.Select(v => n.Length == 0 ? v : n + "|" + v)).ToList();
                }
                foreach (var name in names)
                {
                    long count;
                    counts.TryGetValue(name, out count);
                    counts[name] = count + 1;
                }
            }
            return new Hits { HitsPerFacet = counts.Select(c => new HitsPerFacet { Name = c.Key, HitCount = c.Value }).ToArray() };
        }

        private Dictionary<int, List<string>> ValuesPerDocument(string field, HashSet<int> hits)
        {
            var values = new Dictionary<int, List<string>>();
            var terms = MultiFields.GetTerms(_reader, field);
            if (terms == null)
                return values;
            var termsEnum = terms.GetIterator(null);
            while (termsEnum.Next() != null)
            {
                var value = termsEnum.Term.Utf8ToString();
                var docs = termsEnum.Docs(MultiFields.GetLiveDocs(_reader), null, DocsFlags.NONE);
                for (int doc = docs.NextDoc(); doc != DocIdSetIterator.NO_MORE_DOCS; doc = docs.NextDoc())
                {
                    if (!hits.Contains(doc))
                        continue;
                    List<string> docValues;
                    if (!values.TryGetValue(doc, out docValues))
                        values[doc] = docValues = new List<string>();
                    docValues.Add(value);
                }
            }
            return values;
        }

        public class Hits
        {
            public HitsPerFacet[] HitsPerFacet { get; set; }
        }

        public class HitsPerFacet
        {
            public string Name { get; set; }
            public long HitCount { get; set; }
        }
    }
}
