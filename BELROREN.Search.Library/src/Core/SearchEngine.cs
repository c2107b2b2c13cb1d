/*
 * Keeps a word dictionary index of WordField records beside the main index, with one record per
 * distinct term found in chosen fields of the main index. The constructor builds and initializes
 * the dictionary engine. ReindexWords fills the dictionary from the main index writer, and Expand
 * queries it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using Lucene.Net.Index;
using BELROREN.Search.Library;
using BELROREN.Search.Library.Search;
using BELROREN.Search.Library.Analyzer;
namespace BELROREN.Search.Library.Core
{
    public class SearchEngine<T>:SearchEngineCore<T> where T:class
    {
        private SearchEngineCore<WordField> _dictionarySearchEngine;

        public SearchEngine() : base()
        {      
            _dictionarySearchEngine = new SearchEngineCore<WordField>();
            // StoragePath is read after base() has run, so the dictionary sits in a Dictionary
            // subfolder of the main path; the path is set before Initialize.
            _dictionarySearchEngine.StoragePath = Path.Combine(StoragePath, "Dictionary");
            _dictionarySearchEngine.Initialize();
        }

        public new SearchResponse<WordField> Expand(SearchRequest request)
        {
            return _dictionarySearchEngine.Search(request);
        }

        /// <summary>
        /// Clears and Rebuilds the word dictionary index
        /// </summary>
        /// <param name="dictionaryFields">the fields to index</param>
        public void ReindexWords(params string[] dictionaryFields)
        {
            // clear whole index
            _dictionarySearchEngine.DeleteAll();
            HashSet<string> fields = new HashSet<string>(dictionaryFields);
            // A reader opened from the main writer also sees changes not yet committed; true
            // applies pending deletes.
            using (IndexReader reader = DirectoryReader.Open(_indexWriter, true))
            {
                var indexFields = MultiFields.GetFields(reader);
                // GetFields returns null for an index with no fields, so the loop then runs zero
                // times. Requested names that are not in the index are skipped, and duplicate
                // names collapse in the set.
                foreach (string key in indexFields ?? Enumerable.Empty<string>())
                {
                    if (!fields.Contains(key))
                        continue;
                    // Terms are unique within a field, so each word is added once per field.
                    TermsEnum terms = indexFields.GetTerms(key).GetIterator(null);
                    // add terms to the word dictionary
                    while (terms.Next() != null)
                        _dictionarySearchEngine.Add(new WordField() { Field = key, Word = terms.Term.Utf8ToString() });
                }
            }
        }
    }

    public class WordField
    {
        [SearchField(SearchFieldTypes.String, DefaultField=true, DisplayName = "Word")]
        public string Word {get;set; }
        [SearchField(SearchFieldTypes.String, DefaultField = false, DisplayName = "Field")]
        public string Field { get; set; }

    }
}
