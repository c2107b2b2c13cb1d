/*
 * Indexes objects of type T into an on-disk Lucene 4.8 index and answers paged, sorted and faceted
 * queries that return the objects themselves. The constructor reflects over T, and over any types
 * its static GetKnownTypes method returns, to build SearchField descriptors keyed by display name.
 * Initialize must run next: it opens the directory, the shared IndexWriter and the per-field
 * analyzers that every later call uses. Each write flattens an object into a Lucene document
 * through TypeObjectDocument and stores a serialized copy that reads turn back into T. Deletes
 * commit at once, while adds and updates are committed by a one-shot timer about ten seconds
 * later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Analysis.Miscellaneous;
using Lucene.Net.Search;
using Lucene.Net.Util;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using BELROREN.Search.Library.Search;
using BELROREN.Search.Library.Analyzer;
using BELROREN.Search.Library.Core;
using System.ServiceModel;
using Sort = Lucene.Net.Search.Sort;

namespace BELROREN.Search.Library.Core
{
    /// <summary>
    /// WCF keeps a single instance for all calls, so the writer, the timer and the field
    /// dictionaries are shared by every request this service handles.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SearchEngineCore<T> : ISearchService<T> where T : class
    {
        /// <summary>
        /// One-shot commit timer. Add and Update arm it and it calls Merge when it fires, so bursts
        /// of writes share one commit.
        /// </summary>
        protected readonly System.Timers.Timer _mergeTimer;
        /// <summary>
        /// Keyed by display name and filled once in the constructor. Besides the reflected
        /// properties, it holds the synthetic TypeOf field and a ".IsNull" string companion for
        /// each Nullable&lt;&gt; property.
        /// </summary>
        protected readonly Dictionary<string, SearchField> _searchFields;
        /// <summary>
        /// Shared by reference with the PerFieldAnalyzerWrapper. Initialize adds a
        /// NumericalFieldAnalyzer here for every non-string field that has no analyzer yet.
        /// </summary>
        protected Dictionary<string, Lucene.Net.Analysis.Analyzer> _fieldAnalyzers;
        /// <summary>
        /// Holds the per-field wrapper around DefaultAnalyzer, not the fallback analyzer itself.
        /// The writer, Update, Add and both query parsers use it.
        /// </summary>
        protected PerFieldAnalyzerWrapper _defaultAnalyzer;
        protected Lucene.Net.Store.Directory _directory = null;
        /// <summary>
        /// Null until Initialize and again after Uninitialize. Search and Get open near-real-time
        /// readers from it, so they see changes that the timer has not yet committed.
        /// </summary>
        protected IndexWriter _indexWriter = null;
        protected XmlSerializer _serializer;
        /// <summary>
        /// The first field marked UniqueIdentifier, chosen in Initialize. Delete, Update and Get
        /// build their exact-match term from it, and Search reads it only when it is not null.
        /// </summary>
        protected SearchField _uniqueIdentifier;
        /// <summary>
        /// Synthetic field that records the runtime type name of each indexed object, so hits on
        /// known subtypes of T can be told apart in search results.
        /// </summary>
        protected SearchField _typeOf;

        /// <summary>
        /// Construction
        /// </summary>
        public SearchEngineCore()
        {
            _serializer = new XmlSerializer(typeof(T));
            
            StoreAsBinary = true;

            _searchFields = new Dictionary<string, SearchField>();
            // Registered before reflection, so it is the first entry in the dictionary. It is
            // stored and indexed but is not a default field, so free-text queries reach it only
            // when it is named.
            _typeOf = new SearchField { DefaultField = false, DisplayName = "TypeOf", Storable = true, Type = SearchFieldTypes.String, Indexable = true, UniqueIdentifier = false, Exclude = false };
            _searchFields.Add(_typeOf.DisplayName, _typeOf);
            // Walks T's properties recursively into nested, generic and array element types,
            // adding one descriptor per leaf property.
            GetClassFields(_searchFields, typeof(T));

            // default field to search
            DefaultField = new List<string>(Fields.Where(c => c.DefaultField).Select(c => c.DisplayName));

            // The 10 ms interval is never used as is: Add and Update set 10000 ms before enabling
            // it. With AutoReset off, each arming fires exactly once.
            _mergeTimer = new System.Timers.Timer(10);
            _mergeTimer.Elapsed += new System.Timers.ElapsedEventHandler(_mergeTimer_Elapsed);
            _mergeTimer.AutoReset = false;

            // A path relative to the working directory. For example, T named Product gives
            // "ProductIndex". Set it before Initialize, the only place it is read.
            StoragePath = typeof(T).Name + "Index";

            // Created empty so AddAnalyzer can register analyzers before Initialize wraps this
            // dictionary.
            _fieldAnalyzers = new Dictionary<string, Lucene.Net.Analysis.Analyzer>();
        }

        /// <summary>
        /// Default Analyzer
        /// </summary>
        public Lucene.Net.Analysis.Analyzer DefaultAnalyzer { get; set; }

        /// <summary>
        /// Read only by Initialize, so changing it afterwards does not move an open index.
        /// </summary>
        public string StoragePath { get; set; }

        /// <summary>
        /// Fields searched by query terms that name no field. Search uses it when a request gives
        /// no overrides, and DeleteByQuery always uses it. Initialize falls back to the first entry
        /// of Fields when the list is empty.
        /// </summary>
        public List<string> DefaultField { get; set; }

        /// <summary>
        /// Must match how the existing index was written. DocumentToTypeObject reads the
        /// "serialization" field as bytes or as text according to the flag's current value, not the
        /// value used when indexing.
        /// </summary>
        public bool StoreAsBinary { get; set; }

        /// <summary>
        /// Builds a new array on each access, so loops that call it repeatedly copy the dictionary
        /// values each time.
        /// </summary>
        public SearchField[] Fields
        {
            get
            {
                return _searchFields.Values.ToArray();
            }
        }

        /// <summary>
        /// Deletes the object from the search index
        /// </summary>
        public void Delete(T obj)
        {
            // Builds the whole document only to read back the identifier value in the same form it
            // was indexed.
            Document doc = TypeObjectDocument(obj);

            // String identifiers match their unanalyzed term directly. Numeric identifiers must be
            // prefix-coded with shift 0 to equal the full-precision term that Int32Field or
            // Int64Field wrote.
            if (_uniqueIdentifier.Type == SearchFieldTypes.String)
            {
                _indexWriter.DeleteDocuments(new Term(_uniqueIdentifier.DisplayName, doc.GetField(_uniqueIdentifier.DisplayName).GetStringValue()));
            }
            else
            {
                BytesRef val = new BytesRef();

                if (_uniqueIdentifier.Type == SearchFieldTypes.Integer)
                {
                    // Parses the field's text value back to an int and encodes it into val, so the
                    // term bytes match the indexed Int32 term.
                    NumericUtils.Int32ToPrefixCoded(int.Parse(doc.GetField(_uniqueIdentifier.DisplayName).GetStringValue()), 0, val);
                    _indexWriter.DeleteDocuments(new Term(_uniqueIdentifier.DisplayName, val));
                }

                // DateTime identifiers were indexed as tick counts in an Int64Field, so they are
                // parsed as long and encoded with the 64-bit coder.
                if (_uniqueIdentifier.Type == SearchFieldTypes.DateTime)
                {
                    NumericUtils.Int64ToPrefixCoded(long.Parse(doc.GetField(_uniqueIdentifier.DisplayName).GetStringValue()), 0, val);
                    _indexWriter.DeleteDocuments(new Term(_uniqueIdentifier.DisplayName, val));
                }
            }

            // Commits at once instead of arming the timer, so a delete is durable when the call
            // returns.
            Merge();
        }

        /// <summary>
        /// UpdateDocument removes every document holding the identifier term and adds the new one
        /// in a single writer operation. An object not yet indexed is therefore simply added.
        /// </summary>
        public void Update(T obj)
        {
            Document doc = TypeObjectDocument(obj);

            if (_uniqueIdentifier.Type == SearchFieldTypes.String)
            {
                _indexWriter.UpdateDocument(new Term(_uniqueIdentifier.DisplayName, doc.GetField(_uniqueIdentifier.DisplayName).GetStringValue()), doc, _defaultAnalyzer);
            }
            else
            {
                BytesRef val = new BytesRef();

                if (_uniqueIdentifier.Type == SearchFieldTypes.Integer)
                {
                    NumericUtils.Int32ToPrefixCoded(int.Parse(doc.GetField(_uniqueIdentifier.DisplayName).GetStringValue()), 0, val);
                    _indexWriter.UpdateDocument(new Term(_uniqueIdentifier.DisplayName, val), doc, _defaultAnalyzer);
                }

                if (_uniqueIdentifier.Type == SearchFieldTypes.DateTime)
                {
                    NumericUtils.Int64ToPrefixCoded(long.Parse(doc.GetField(_uniqueIdentifier.DisplayName).GetStringValue()), 0, val);
                    _indexWriter.UpdateDocument(new Term(_uniqueIdentifier.DisplayName, val), doc, _defaultAnalyzer);
                }
            }

            // Arms the timer only when it is idle, so updates inside the window share one commit.
            // For example, updates at 0 s and 4 s are both committed at about 10 s.
            if (!_mergeTimer.Enabled)
            {
                _mergeTimer.Interval = 10000;
                _mergeTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Looks up the stored copy of the object whose identifier matches obj's. It returns the
        /// first live match deserialized, or default(T) when no document holds the term.
        /// </summary>
        public T Get(T obj)
        {
            Document doc = TypeObjectDocument(obj);

            Term term = null;

            if (_uniqueIdentifier.Type == SearchFieldTypes.String)
            {
                term = new Term(_uniqueIdentifier.DisplayName, doc.GetField(_uniqueIdentifier.DisplayName).GetStringValue());
            }
            else
            {
                BytesRef val = new BytesRef();

                if (_uniqueIdentifier.Type == SearchFieldTypes.Integer)
                {
                    NumericUtils.Int32ToPrefixCoded(int.Parse(doc.GetField(_uniqueIdentifier.DisplayName).GetStringValue()), 0, val);
                    term = new Term(_uniqueIdentifier.DisplayName, val);
                }
                else if (_uniqueIdentifier.Type == SearchFieldTypes.DateTime)
                {
                    NumericUtils.Int64ToPrefixCoded(long.Parse(doc.GetField(_uniqueIdentifier.DisplayName).GetStringValue()), 0, val);
                    term = new Term(_uniqueIdentifier.DisplayName, val);
                }
            }

            // applyAllDeletes is true, so deletions and updates made since the last commit are
            // hidden from this reader. The reader is disposed when the lookup ends.
            using (IndexReader reader = DirectoryReader.Open(_indexWriter, true))
            {
                // Live docs skip deleted documents. The enum is null when no segment contains the
                // term, and both cases lead to default(T).
                DocsEnum termDocs = MultiFields.GetTermDocsEnum(reader, MultiFields.GetLiveDocs(reader), term.Field, term.Bytes);
                if (termDocs == null || termDocs.NextDoc() == DocIdSetIterator.NO_MORE_DOCS)
                    return default(T);

                Document document = reader.Document(termDocs.DocID);
                var v = DocumentToTypeObject(document);
                return v;
            }
        }

        /// <summary>
        /// Queries the index with the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        public SearchResponse<T> Search(SearchRequest request)
        {
            // Created is set before any checks, so even the early empty return carries a timestamp
            // and the field list.
            var response = new SearchResponse<T>
            {
                Created = DateTime.Now,
                Matches = new List<SearchMatch<T>>(),
                SearchFields = Fields.ToList()
            };

            // A page size below 1 returns no matches without opening a reader. It also keeps the
            // page-count division below from dividing by zero.
            if (request.PageSize < 1)
                return response;

            using (var indexReader = DirectoryReader.Open(_indexWriter, true))
            {
                var indexSearcher = new IndexSearcher(indexReader);

                // Writes the resolved field list back into the caller's request object, so the
                // caller sees the expanded names afterwards.
                if (request.OverrideDefaultSearchFields == null || request.OverrideDefaultSearchFields.Any() == false)
                {
                    request.OverrideDefaultSearchFields = DefaultField;
                }
                else
                {
                    // Each requested name expands to every field whose display name ends with it,
                    // ignoring case. For example, "Name" matches "Product.Name", "Category.Name"
                    // and "Product.LastName".
                    var properList = new List<string>();
                    foreach (var fldName in request.OverrideDefaultSearchFields)
                    {
                        properList.AddRange(
                            Fields.Select(c => c.DisplayName)
                            .Where(c => c.EndsWith(fldName, StringComparison.InvariantCultureIgnoreCase)));
                    }

                    // Distinct drops a field that two requested suffixes both matched.
                    request.OverrideDefaultSearchFields = properList.Distinct().ToList();
                }

                if (request.OverrideDefaultSearchFields.Any(c => c == null || Fields.All(d => d.DisplayName != c)))
                    throw new Exception("On or more of the default fields where either null or not exists");

                // OR is the default operator, so a document matching any one parsed clause is a
                // hit. Each field is analyzed with its own analyzer from the wrapper.
                var queryParser = new CustomRangeQuery(LuceneVersion.LUCENE_48, request.OverrideDefaultSearchFields.ToArray(), _defaultAnalyzer, this.Fields);
                queryParser.DefaultOperator = Operator.OR;

                Query query;
                // An empty query matches every document, so paging then browses the whole index in
                // the chosen sort order.
                if (String.IsNullOrEmpty(request.Query))
                    query = new MatchAllDocsQuery(); 
                else
                    query = queryParser.Parse(request.Query);

                Sort sort = null;
                SortField sortField = null;
                bool? orderReverse = null;
                if (request.SortOrder != null)
                {
                    SortFieldType? sortType = null;
                    SearchField sortOrderField;
                    // Integer and DateTime map to INT32 and INT64 to match the Int32Field and
                    // Int64Field values written at index time. An unknown or null field name
                    // leaves both sortType and sortOrderField null, which is an error only for a
                    // field sort.
                    if (request.SortOrder.Field != null && _searchFields.TryGetValue(request.SortOrder.Field, out sortOrderField))
                    {
                        switch (sortOrderField.Type)
                        {
                            case SearchFieldTypes.String:
                                sortType = SortFieldType.STRING;
                                break;
                            case SearchFieldTypes.Integer:
                                sortType = SortFieldType.INT32;
                                break;
                            case SearchFieldTypes.DateTime:
                                sortType = SortFieldType.INT64;
                                break;
                            default:
                                sortType = SortFieldType.STRING;
                                break;
                        }
                    }
                    else
                        sortOrderField = null;

                    switch (request.SortOrder.OrderBy)
                    {
                        case SortOrderTypes.Ascending:
                            orderReverse = false;
                            break;
                        case SortOrderTypes.Descending:
                            orderReverse = true;
                            break;
                        default:
                            orderReverse = false;
                            break;
                    }

                    // The reverse flag flips each sort type's natural order. The shared FIELD_DOC
                    // and FIELD_SCORE instances are used only when no reversal is needed.
                    switch (request.SortOrder.SortType)
                    {
                        case SortTypes.Document:
                            if (orderReverse.Value)
                                sortField = new SortField(null, SortFieldType.DOC, orderReverse.Value);
                            else
                                sortField = SortField.FIELD_DOC;
                            break;
                        case SortTypes.Field:
                            if (sortOrderField == null)
                                throw new Exception("No sort field defined or does not exist: Field =  " + request.SortOrder.Field);

                            if (!sortType.HasValue)
                                throw new Exception("No order by field defined");

                            sortField = new SortField(request.SortOrder.Field, sortType.Value, orderReverse.Value);
                            break;
                        case SortTypes.Score:
                            if (orderReverse.Value)
                                sortField = new SortField(null, SortFieldType.SCORE, orderReverse.Value);
                            else
                                sortField = SortField.FIELD_SCORE;
                            break;
                    }
                }

                // With no SortOrder, or an unhandled SortType, results fall back to relevance
                // order.
                if (sortField == null)
                    sort = Sort.RELEVANCE;
                else
                    sort = new Sort(sortField);

                // Page numbers are zero-based and clamped using the writer's MaxDoc. With 95
                // documents and PageSize 10, maxPageCount is 10, so a requested page 12 becomes
                // 10. That page starts past the last hit and returns no matches.
                var maxPageCount = Math.Ceiling((double)_indexWriter.MaxDoc / request.PageSize);
                request.PageNumber = (int)Math.Min(request.PageNumber, maxPageCount);

                // only search up to end of our current page
                long pageStart = (long)request.PageSize * request.PageNumber;
                // The collector keeps only the top hits up to the end of the requested page, and
                // at least one because the collector needs a positive size. For example,
                // PageNumber 2, PageSize 10 and 95 documents give pageStart 20, numHits 30 and
                // start 20.
                int numHits = (int)Math.Max(1L, Math.Min(pageStart + request.PageSize, (long)indexReader.MaxDoc));
                int start = (int)Math.Min(pageStart, (long)numHits);
                // Score tracking is enabled, so Score is filled in even when results are sorted by
                // a field or by document order.
                var collector = TopFieldCollector.Create(sort, numHits, true, true, true, true);
                
                indexSearcher.Search(query, null, collector);
                // Slices the collected top hits from start, at most PageSize of them. In the
                // example above that is hits 20 to 29.
                var hits = collector.GetTopDocs(start, request.PageSize);
                // Index records each hit's absolute position in the full result list. For example,
                // the first hit on page 2 of size 10 gets 20.
                int counter = start;

                foreach (var scoreDoc in hits.ScoreDocs)
                {
                    // Every document written by TypeObjectDocument carries the TypeOf field, so
                    // reading its stored value here finds it on each such hit.
                    var searchMatch = new SearchMatch<T>
                    {
                        Score = scoreDoc.Score,
                        Index = counter++,
                        TypeOf = indexSearcher.Doc(scoreDoc.Doc).GetField(_typeOf.DisplayName).GetStringValue()
                    };
                    // ExcludeObject skips deserializing the stored copy when the caller wants only
                    // scores, types and identifiers.
                    if (!request.ExcludeObject)
                        searchMatch.Object = DocumentToTypeObject(indexSearcher.Doc(scoreDoc.Doc));

                    if (_uniqueIdentifier != null)
                    {
                        searchMatch.Identifier = indexSearcher.Doc(scoreDoc.Doc).GetField(_uniqueIdentifier.DisplayName).GetStringValue();
                    }

                    if (searchMatch != null)
                        response.Matches.Add(searchMatch);
                }

                // TotalHits counts all matches of the query, not just the hits collected for this
                // page.
                response.HitTotal = collector.TotalHits;

                // The request's FacetGroup objects are reused in the response, and their Facets
                // lists are replaced with new empty ones.
                if (request.FacetGroups != null)
                {
                    response.Facets = new List<FacetGroup>();
                    foreach (FacetGroup group in request.FacetGroups)
                    {
                        var facetGroup = group;
                        response.Facets.Add(facetGroup);
                        facetGroup.Facets = new List<Facet>();
                    }
                }

                // Facet counting is skipped on an empty index. The groups are still returned, each
                // with an empty Facets list.
                if (request.FacetGroups != null && request.FacetGroups.Count > 0 && indexReader.NumDocs > 0)
                {
                    foreach (var group in response.Facets)
                    {
                        var facetGroup = group;
                        // Counts hits of the same query per distinct value of the group's fields.
                        var sfs = new SimpleFacetedSearch(indexReader, facetGroup.Fields.ToArray());
                        var facetHits = sfs.Search(query, 25);

                        // Values with no hits for this query are left out of the group.
                        foreach (var facet in facetHits.HitsPerFacet.Where(c => c.HitCount > 0))
                        {
                            var count = facet.HitCount;
                            var name = facet.Name;
                            facetGroup.Facets.Add(new Facet { Count = count, Value = name.ToString() });
                        }
                    }
                }

                // NumDocs counts live documents only, unlike the MaxDoc value used for page
                // clamping above.
                response.IndexTotal = indexReader.NumDocs;
                // Measured from creation, so the time includes deserialization and facet counting
                // as well as the search.
                response.QueryTime = DateTime.Now - response.Created;
                return response;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when the one-shot timer fires. Any exception from the
        /// commit is caught and dropped, including the one raised when Uninitialize has already
        /// cleared the writer.
        /// </summary>
        void _mergeTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                Merge();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The analyzer is used for this field both when documents are indexed and when queries are
        /// parsed, because the writer and the query parsers share one wrapper.
        /// </summary>
        public void AddAnalyzer(string field, Lucene.Net.Analysis.Analyzer analyzer)
        {
            // The wrapper built in Initialize holds this dictionary, so analyzers added before or
            // after Initialize both reach it. A duplicate field name throws.
            _fieldAnalyzers.Add(field, analyzer);
        }
        
        /// <summary>
        /// Initialisation
        /// </summary>
        public void Initialize()
        {
            // Creates the folder first so that opening the FSDirectory finds an existing path.
            DirectoryInfo dir = new DirectoryInfo(StoragePath);
            if (!dir.Exists)
                dir.Create();

            _directory = Lucene.Net.Store.FSDirectory.Open(new DirectoryInfo(StoragePath));

            // StandardAnalyzer is the fallback for every field that has no entry in the per-field
            // dictionary.
            if (DefaultAnalyzer == null)
                DefaultAnalyzer = new StandardAnalyzer(LuceneVersion.LUCENE_48);

            _defaultAnalyzer = new PerFieldAnalyzerWrapper(DefaultAnalyzer, _fieldAnalyzers);

            // The default writer configuration appends to an existing index at StoragePath, or
            // creates one when none is there.
            _indexWriter = new IndexWriter(_directory, new IndexWriterConfig(LuceneVersion.LUCENE_48, _defaultAnalyzer));

            if (!Fields.Any())
                throw new Exception("Object does not contain any valid properties...");

            // Without a marked field this stays null, and Search then leaves Identifier unset.
            _uniqueIdentifier = Fields.FirstOrDefault(c => c.UniqueIdentifier);

            // String fields, including the ".IsNull" companions, keep the default analyzer. A
            // numeric field given its own analyzer through AddAnalyzer keeps that one.
            foreach (var field in Fields)
            {
                if (field.Type == SearchFieldTypes.String)
                    continue;

                if (_fieldAnalyzers.ContainsKey(field.DisplayName))
                    continue;

                _fieldAnalyzers[field.DisplayName] = new NumericalFieldAnalyzer(LuceneVersion.LUCENE_48, field.Type);
            }

            // Guarantees at least one default search field, so unqualified query terms always have
            // a field to search.
            if (!DefaultField.Any())
            {
                DefaultField.Add(Fields.First().DisplayName);
            }
        }

        /// <summary>
        /// Uninitialisation
        /// </summary>
        public void Uninitialize()
        {
            // The field is cleared before closing, so a second Uninitialize call does nothing.
            // Dispose(true) waits for merges to finish.
            IndexWriter iw = _indexWriter;
            _indexWriter = null;
            if (iw != null)
                iw.Dispose(true);
        }

        /// <summary>
        /// Rebuilds the object only from the stored "serialization" copy, not from the individual
        /// indexed fields.
        /// </summary>
        protected T DocumentToTypeObject(Document document)
        {
            T obj;

            if (StoreAsBinary)
            {
                obj = Serializer.FromBytes<T>(document.GetField("serialization").GetBinaryValue().Bytes);
                return obj;
            }
            else
            {
                obj = Serializer.FromXml<T>(document.GetField("serialization").GetStringValue());
                return obj;
            }
        }

        /// <summary>
        /// Writes all the pending changes to the index.
        /// </summary>
        public void Merge()
        {
            // Commits rather than forcing segment merges: pending adds, updates and deletes become
            // durable and visible to readers opened from the directory.
            _indexWriter.Commit();
        }

        /// <summary>
        /// Creates the name of the field.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="methodInfo">The method info.</param>
        public static string FieldName(Type objectType, System.Reflection.PropertyInfo methodInfo)
        {
            // The name comes from the property's declaring type. objectType is not used, so a
            // property Name declared on a base class Item gives "Item.Name" for every subtype.
            return string.Format("{0}.{1}", methodInfo.DeclaringType.Name, methodInfo.Name);
        }

        /// <summary>
        /// Converts an object to an lucene document.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected Document TypeObjectDocument(T obj)
        {
            // Uses the runtime type of obj, so properties that only a subtype declares are indexed
            // too.
            Document doc = new Document();

            foreach (var property in obj.GetType().GetProperties())
            {
                TypeObjectDocument(obj, doc, property);
            }

            // Records the runtime type name, for example the subtype's name when obj is a known
            // subtype of T.
            AddFieldToDocument(_typeOf, obj.GetType().Name, doc);

            // The serialized copy is stored but not indexed. Search and Get read it back through
            // DocumentToTypeObject.
            if (StoreAsBinary)
            {
                using (var stream = Serializer.ToStream(obj))
                    doc.Add(new StoredField("serialization", stream.ToArray()));
            }
            else
            {
                string serializationString = Serializer.ToString(obj);
                doc.Add(new Field("serialization", serializationString, Field.Store.YES, Field.Index.NO));
            }

            return doc;
        }

        /// <summary>
        /// Flattens one property into doc, recursing into nested objects. Values from collection
        /// items or nested objects are added under the nested type's field names, so one document
        /// can hold several values for the same field.
        /// </summary>
        protected void TypeObjectDocument(object obj, Document doc, System.Reflection.PropertyInfo propertyInfo)
        {
            var val = propertyInfo.GetValue(obj, null);

            // The first branch runs only when a generic property holds a non-null enumerable
            // value. A Nullable<int> is not enumerable and not a class, so it falls through to the
            // last branch as a plain value.
            if (propertyInfo.PropertyType.IsGenericType && val is System.Collections.IEnumerable)
            {
                foreach (var item in val as System.Collections.IEnumerable)
                {
                    if (item == null)
                        continue;

                    foreach (var pi in item.GetType().GetProperties())
                        TypeObjectDocument(item, doc, pi);
                }
            }
            else if (propertyInfo.PropertyType.IsClass && propertyInfo.PropertyType.IsArray)
            {
                var arrayValues = propertyInfo.GetValue(obj, null) as Array;
                if (arrayValues == null || arrayValues.Length == 0)
                    return;

                foreach (var item in arrayValues)
                {
                    if (item == null)
                        continue;

                    foreach (var pi in item.GetType().GetProperties())
                        TypeObjectDocument(item, doc, pi);
                }
            }
            else if (propertyInfo.PropertyType.IsClass && propertyInfo.PropertyType.IsGenericType)
            {
                // A null generic object contributes no fields.
                if (val == null)
                    return;

                foreach (var pi in val.GetType().GetProperties())
                    TypeObjectDocument(val, doc, pi);
            }
            else
            {
                // A SearchField attribute on the property replaces the default descriptor, and its
                // empty DisplayName is filled from FieldName.
                SearchField field = new SearchField(FieldName(obj.GetType(), propertyInfo));
                object[] attributes = propertyInfo.GetCustomAttributes(typeof(SearchField), false);

                if (attributes.Any())
                    field = attributes.First() as SearchField;

                if (String.IsNullOrEmpty(field.DisplayName))
                    field.DisplayName = FieldName(obj.GetType(), propertyInfo);

                AddFieldToDocument(field, val, doc);
            }
        }

        /// <summary>
        /// Writes one value into doc according to the field's type. String values are added as text
        /// fields, Integer values as Int32Field and DateTime values as Int64Field ticks; a null
        /// numeric or date value becomes a ".IsNull" marker instead.
        /// </summary>
        protected void AddFieldToDocument(SearchField field, object objValue, Document doc)
        {
            // Indexable only chooses between analyzed and unanalyzed indexing. A null or empty
            // string adds no field at all.
            if (field.Type == SearchFieldTypes.String)
            {
                string value = Convert.ToString(objValue);

                if (!String.IsNullOrEmpty(value))
                    doc.Add(new Field(field.DisplayName, value, field.Storable ? Field.Store.YES : Field.Store.NO, field.Indexable ? Field.Index.ANALYZED : Field.Index.NOT_ANALYZED));

                // unique identifiers are numeric or date types and therefore are not stored as strings only
                if (field.UniqueIdentifier && field.Indexable)
                {
                    // For an indexable identifier, a second unanalyzed copy is added so the
                    // exact-term lookups in Delete, Update and Get can match the whole value. For
                    // example, the analyzed copy of "AB-12" is split into tokens, while this copy
                    // keeps "AB-12" as one term.
                    doc.Add(new Field(field.DisplayName, value, field.Storable ? Field.Store.YES : Field.Store.NO, Field.Index.NOT_ANALYZED));
                }
            }
            else if (field.Type == SearchFieldTypes.Integer)
            {
                if (objValue == null)
                {
                    // A numeric field cannot hold null, so a null is recorded as "True" in the
                    // ".IsNull" companion that AddField registered for Nullable properties.
                    doc.Add(new Field(field.DisplayName + ".IsNull", "True", Field.Store.YES, Field.Index.ANALYZED));
                }
                else
                {
                    // The FieldType is copied from the shared static type, so setting IsIndexed
                    // affects only this field.
                    doc.Add(new Int32Field(field.DisplayName, Convert.ToInt32(objValue), new FieldType(field.Storable ? Int32Field.TYPE_STORED : Int32Field.TYPE_NOT_STORED) { IsIndexed = field.Indexable }));
                }
            }
            else if (field.Type == SearchFieldTypes.DateTime)
            {
                if (objValue == null)
                {
                    doc.Add(new Field(field.DisplayName + ".IsNull", "True", Field.Store.YES, Field.Index.ANALYZED));
                }
                else
                {
                    // Stored as the DateTime's tick count, which is why identifier lookups and
                    // sorting treat DateTime as a 64-bit integer.
                    doc.Add(new Int64Field(field.DisplayName, Convert.ToDateTime(objValue).Ticks, new FieldType(field.Storable ? Int64Field.TYPE_STORED : Int64Field.TYPE_NOT_STORED) { IsIndexed = field.Indexable }));
                }
            }
            else
            {
                // Any other field type makes the whole TypeObjectDocument call fail, so that
                // object is not written.
                throw new NotImplementedException(string.Format("Not implemented for field type {0}", field.Type));
            }
        }

        /// <summary>
        /// Checks if a value is nullable 
        /// </summary>
        private static bool IsNullable<T>(T obj)
        {
            if (obj == null) return true; // obj is a reference-type
            Type type = typeof(T);
            if (!type.IsValueType) return true; // ref-type
            if (Nullable.GetUnderlyingType(type) != null) return true; // Nullable<T>
            return false; // value-type
        }

        /// <summary>
        /// Registers descriptors for typea and its known types, recursing into generic arguments
        /// and array element types.
        /// </summary>
        private void GetClassFields(Dictionary<string, SearchField> fields, Type typea)
        {
            var fieldProperties = typea.GetCustomAttributesData().ToList();
            var knownTypesAttribute = new System.Runtime.Serialization.KnownTypeAttribute("GetKnownTypes");
            var types = new HashSet<Type>();

            // The set removes duplicates when a known type repeats typea.
            types.Add(typea);

            // include know types
            var methodInfo = typea.GetMethod(knownTypesAttribute.MethodName);
            if (methodInfo != null)
            {
                object knownTypes = methodInfo.Invoke(null, null);
                foreach (var t in knownTypes as System.Collections.IEnumerable)
                {
                    types.Add(t as Type);
                }
            }

            foreach (var type in types)
            {
                foreach (var property in type.GetProperties())
                {
                    if (property.PropertyType.IsGenericType)
                    {
                        // A Nullable<> property becomes a field plus its ".IsNull" companion. Its
                        // generic arguments are still walked below.
                        Type nullableType = Nullable.GetUnderlyingType(property.PropertyType);
                        if (nullableType != null)
                        {
                            AddField(property, nullableType, fields, true);
                        }

                        Type[] ft = property.PropertyType.GetGenericArguments();
                            
                        if (ft != null && ft.Length > 0)
                        {
                            foreach (var pt in ft)
                            {
                                GetClassFields(fields, pt);
                            }
                        }
                    }
                    else if (property.PropertyType.IsClass && property.PropertyType.IsArray)
                    {
                        // Arrays contribute their element type's properties, not a field of their
                        // own.
                        GetClassFields(fields, property.PropertyType.GetElementType());
                    }
                    else if (property.PropertyType.IsGenericType && property.PropertyType.IsClass)
                    {
                        GetClassFields(fields, property.PropertyType);
                    }
                    else
                    {
                        // A plain property: its field is named after the property's declaring
                        // type.
                        AddField(property, type, fields, false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the descriptor for one property, letting a SearchField attribute replace the
        /// default. The first registration of a display name wins, so a later type producing the
        /// same name does not overwrite it.
        /// </summary>
        protected void AddField(System.Reflection.PropertyInfo property, Type type, Dictionary<string, SearchField> fields, bool isNullable)
        {
            var field = new SearchField
            {
                DisplayName = FieldName(type, property),
            };

            var attributes = property.GetCustomAttributes(typeof(SearchField), false);
            if (attributes.Any())
            {
                foreach (var c in attributes)
                {
                    if (c is SearchField)
                    {
                        field = c as SearchField;
                    }
                }
            }

            if (String.IsNullOrEmpty(field.DisplayName))
                field.DisplayName = FieldName(type, property);


            if (!fields.ContainsKey(field.DisplayName))
                fields.Add(field.DisplayName, field);

            if (isNullable)
            {
                // The companion name is built with FieldName and ".IsNull", and it is always a
                // stored, indexed string field.
                field = new SearchField
                {
                    DisplayName = FieldName(type, property) + ".IsNull",
                    Type = SearchFieldTypes.String,
                    UniqueIdentifier = false,
                    Indexable = true,
                    Storable = true,
                };

                if (!fields.ContainsKey(field.DisplayName))
                    fields.Add(field.DisplayName, field);
            }
        }

        /// <summary>
        /// Adds every non-null object as a new document without checking identifiers. Adding the
        /// same object twice therefore produces two documents, unlike Update.
        /// </summary>
        public void Add(params T[] objs)
        {
            if (objs == null)
                return;

            foreach (var obj in objs)
            {
                if (obj == null)
                    continue;

                try
                {
                    Document doc = TypeObjectDocument(obj);
                    _indexWriter.AddDocument(doc, _defaultAnalyzer);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            // Shares the same one-shot commit window as Update, so a batch of adds is committed
            // together about ten seconds after the first.
            if (!_mergeTimer.Enabled)
            {
                _mergeTimer.Interval = 10000;
                _mergeTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Removes every document and commits at once.
        /// </summary>
        public void DeleteAll()
        {
            _indexWriter.DeleteAll();
            Merge();
        }

        public void DeleteByQuery(string queryString)
        {
            // Unqualified terms in the query search DefaultField, not any per-request override
            // list. Matching documents are deleted and the change is committed immediately.
            var queryParser = new CustomRangeQuery(LuceneVersion.LUCENE_48, DefaultField.ToArray(), _defaultAnalyzer, this.Fields);
            Query query = queryParser.Parse(queryString);
            _indexWriter.DeleteDocuments(query);
            Merge();
        }
    }
}
