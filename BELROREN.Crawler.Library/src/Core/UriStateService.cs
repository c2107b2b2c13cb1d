/*
 * Plain data holders for search results over five kinds of crawler object: URI states, blog
 * entities, watch points, hosts and log items. Each response type carries timing, two totals, a
 * last id, the search fields, the facet groups and a list of match objects. Each match wraps one
 * result object with a score, an index, an identifier and a type string. None of these types has a
 * constructor or any logic, so every list starts as null, every number as zero and every DateTime
 * as DateTime.MinValue until whoever builds the response fills them in.
 */
using System;
using System.Collections.Generic;
using BELROREN.Search.Library.Search;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;

namespace BELROREN.Crawler.Library.Core{
    /// <summary>
    /// Result of a search over UriState objects. Properties are raw get/set pairs with no
    /// validation, so nothing keeps HitTotal, IndexTotal and Matches.Count consistent with each
    /// other. A consumer should check Matches, SearchFields and Facets for null before use, because
    /// an unfilled response leaves them null.
    /// </summary>
    public class UriStateSearchResponse{
        /// <summary>
        /// Left as DateTime.MinValue, the default for a DateTime field, if never assigned.
        /// </summary>
        private DateTime _created;
        /// <summary>
        /// Holds a duration only; nothing here measures it, so it stays TimeSpan.Zero unless the
        /// producer records one.
        /// </summary>
        private TimeSpan _queryTime;
        /// <summary>
        /// The getter hands out this same list instance, so entries added or removed through
        /// Matches change the response itself.
        /// </summary>
        private List<UriStateSearchMatch> _matches;
        /// <summary>
        /// Plain count with no link to the Matches list; zero when unset.
        /// </summary>
        private int _indexTotal;
        /// <summary>
        /// Independent of IndexTotal and of Matches.Count; nothing here stops it from exceeding
        /// either.
        /// </summary>
        private int _hitTotal;
        /// <summary>
        /// Stored and returned as given; no code in these types reads or derives it.
        /// </summary>
        private int _lastId;
        /// <summary>
        /// Fully qualified to name the SearchField type from BELROREN.Search.Library.Core, which is
        /// not among this file's using directives.
        /// </summary>
        private List<BELROREN.Search.Library.Core.SearchField> _searchFields;
        /// <summary>
        /// FacetGroup comes from BELROREN.Search.Library.Search, the namespace imported above.
        /// </summary>
        private List<FacetGroup> _facets;
        public DateTime Created{
            get { return _created; }
            set { _created = value; }
        }

        public TimeSpan QueryTime{
            get { return _queryTime; }
            set { _queryTime = value; }
        }

        public List<UriStateSearchMatch> Matches{
            get { return _matches; }
            set { _matches = value; }
        }

        public int IndexTotal{
            get { return _indexTotal; }
            set { _indexTotal = value; }
        }

        public int HitTotal{
            get { return _hitTotal; }
            set { _hitTotal = value; }
        }


        public int LastId{
            get { return _lastId; }
            set { _lastId = value; }
        }

        /// <summary>
        /// Assigning through the setter swaps the reference; the old list is not merged into the
        /// new one.
        /// </summary>
        public List<BELROREN.Search.Library.Core.SearchField> SearchFields{
            get { return _searchFields; }
            set { _searchFields = value; }
        }

        public List<FacetGroup> Facets{
            get { return _facets; }
            set { _facets = value; }
        }
    }

    /// <summary>
    /// One hit in a UriStateSearchResponse. Contracts.UriState is resolved against the enclosing
    /// namespaces, whereas LogSearchMatch below spells its LogItem type out in full.
    /// </summary>
    public class UriStateSearchMatch{
        private Contracts.UriState _object;
        /// <summary>
        /// Stored as a double with no range imposed, so any scoring scale the producer uses passes
        /// through unchanged.
        /// </summary>
        private double _score;
        /// <summary>
        /// No bounds check; it is whatever position the producer assigns.
        /// </summary>
        private int _index;
        /// <summary>
        /// Free-form string; null unless set.
        /// </summary>
        private string _identifier;
        private string _type;

        public Contracts.UriState Object{
            get { return _object; }
            set { _object = value; }
        }

        public double Score{
            get { return _score; }
            set { _score = value; }
        }

        public int Index{
            get { return _index; }
            set { _index = value; }
        }

        public string Identifier{
            get { return _identifier; }
            set { _identifier = value; }
        }

        /// <summary>
        /// Exposed as TypeOf but backed by the field _type, so serializers and callers see the
        /// property name, not the field name.
        /// </summary>
        public string TypeOf{
            get { return _type; }
            set { _type = value; }
        }
    }

    /// <summary>
    /// Same shape as UriStateSearchResponse, differing only in that Matches holds BlogSearchMatch
    /// entries. A change to the response layout has to be repeated by hand in each of the five
    /// response classes.
    /// </summary>
    public class BlogSearchResponse{
        private DateTime _created;
        private TimeSpan _queryTime;
        /// <summary>
        /// Null until assigned, like every list in these types.
        /// </summary>
        private List<BlogSearchMatch> _matches;
        private int _indexTotal;
        private int _hitTotal;
        private int _lastId;
        /// <summary>
        /// Uses the same fully qualified SearchField type as the other responses.
        /// </summary>
        private List<BELROREN.Search.Library.Core.SearchField> _searchFields;
        private List<FacetGroup> _facets;

        public DateTime Created{
            get { return _created; }
            set { _created = value; }
        }

        public TimeSpan QueryTime{
            get { return _queryTime; }
            set { _queryTime = value; }
        }

        public List<BlogSearchMatch> Matches{
            get { return _matches; }
            set { _matches = value; }
        }

        public int IndexTotal{
            get { return _indexTotal; }
            set { _indexTotal = value; }
        }

        public int HitTotal{
            get { return _hitTotal; }
            set { _hitTotal = value; }
        }


        public int LastId{
            get { return _lastId; }
            set { _lastId = value; }
        }

        public List<BELROREN.Search.Library.Core.SearchField> SearchFields{
            get { return _searchFields; }
            set { _searchFields = value; }
        }

        public List<FacetGroup> Facets{
            get { return _facets; }
            set { _facets = value; }
        }
    }


    /// <summary>
    /// Match wrapper around a BlogEntity; the Score, Index, Identifier and TypeOf members mirror
    /// UriStateSearchMatch exactly.
    /// </summary>
    public class BlogSearchMatch{
        private BlogEntity _object;
        private double _score;
        private int _index;
        private string _identifier;
        private string _type;

        public BlogEntity Object{
            get { return _object; }
            set { _object = value; }
        }

        public double Score{
            get { return _score; }
            set { _score = value; }
        }

        public int Index{
            get { return _index; }
            set { _index = value; }
        }

        public string Identifier{
            get { return _identifier; }
            set { _identifier = value; }
        }

        public string TypeOf{
            get { return _type; }
            set { _type = value; }
        }
    }

    /// <summary>
    /// Wraps a WatchPointDescription, the change-tracked class in this same namespace, so the
    /// object held here keeps its own Changed flag.
    /// </summary>
    public class WatchpointSearchMatch{
        private WatchPointDescription _object;
        private double _score;
        private int _index;
        private string _identifier;
        private string _type;

        public WatchPointDescription Object{
            get { return _object; }
            set { _object = value; }
        }

        public double Score{
            get { return _score; }
            set { _score = value; }
        }

        public int Index{
            get { return _index; }
            set { _index = value; }
        }

        public string Identifier{
            get { return _identifier; }
            set { _identifier = value; }
        }

        public string TypeOf{
            get { return _type; }
            set { _type = value; }
        }
    }


    /// <summary>
    /// Wraps a SystemHostDescription; otherwise identical to the other match classes.
    /// </summary>
    public class HostSearchMatch{
        private SystemHostDescription _object;
        private double _score;
        private int _index;
        private string _identifier;
        private string _type;

        public SystemHostDescription Object{
            get { return _object; }
            set { _object = value; }
        }

        public double Score{
            get { return _score; }
            set { _score = value; }
        }

        public int Index{
            get { return _index; }
            set { _index = value; }
        }

        public string Identifier{
            get { return _identifier; }
            set { _identifier = value; }
        }

        public string TypeOf{
            get { return _type; }
            set { _type = value; }
        }
    }


    /// <summary>
    /// Names LogItem by its full namespace, BELROREN.Crawler.Library.Contracts, rather than through
    /// a using directive.
    /// </summary>
    public class LogSearchMatch{
        private BELROREN.Crawler.Library.Contracts.LogItem _object;
        private double _score;
        private int _index;
        private string _identifier;
        private string _type;

        public BELROREN.Crawler.Library.Contracts.LogItem Object{
            get { return _object; }
            set { _object = value; }
        }

        public double Score{
            get { return _score; }
            set { _score = value; }
        }

        public int Index{
            get { return _index; }
            set { _index = value; }
        }

        public string Identifier{
            get { return _identifier; }
            set { _identifier = value; }
        }

        public string TypeOf{
            get { return _type; }
            set { _type = value; }
        }
    }


    /// <summary>
    /// Response for watch point searches; Matches holds WatchpointSearchMatch entries, each
    /// wrapping a WatchPointDescription.
    /// </summary>
    public class WatchpointSearchResponse{
        private DateTime _created;
        private TimeSpan _queryTime;
        private List<WatchpointSearchMatch> _matches;
        private int _indexTotal;
        private int _hitTotal;
        private int _lastId;
        private List<BELROREN.Search.Library.Core.SearchField> _searchFields;
        private List<FacetGroup> _facets;

        public DateTime Created{
            get { return _created; }
            set { _created = value; }
        }

        public TimeSpan QueryTime{
            get { return _queryTime; }
            set { _queryTime = value; }
        }

        public List<WatchpointSearchMatch> Matches{
            get { return _matches; }
            set { _matches = value; }
        }

        public int IndexTotal{
            get { return _indexTotal; }
            set { _indexTotal = value; }
        }

        public int HitTotal{
            get { return _hitTotal; }
            set { _hitTotal = value; }
        }


        public int LastId{
            get { return _lastId; }
            set { _lastId = value; }
        }

        public List<BELROREN.Search.Library.Core.SearchField> SearchFields{
            get { return _searchFields; }
            set { _searchFields = value; }
        }

        public List<FacetGroup> Facets{
            get { return _facets; }
            set { _facets = value; }
        }
    }

    /// <summary>
    /// Response for host searches, with HostSearchMatch entries in Matches.
    /// </summary>
    public class HostSearchResponse{
        private DateTime _created;
        private TimeSpan _queryTime;
        private List<HostSearchMatch> _matches;
        private int _indexTotal;
        private int _hitTotal;
        private int _lastId;
        private List<BELROREN.Search.Library.Core.SearchField> _searchFields;
        private List<FacetGroup> _facets;

        public DateTime Created{
            get { return _created; }
            set { _created = value; }
        }

        public TimeSpan QueryTime{
            get { return _queryTime; }
            set { _queryTime = value; }
        }

        public List<HostSearchMatch> Matches{
            get { return _matches; }
            set { _matches = value; }
        }

        public int IndexTotal{
            get { return _indexTotal; }
            set { _indexTotal = value; }
        }

        public int HitTotal{
            get { return _hitTotal; }
            set { _hitTotal = value; }
        }


        public int LastId{
            get { return _lastId; }
            set { _lastId = value; }
        }

        public List<BELROREN.Search.Library.Core.SearchField> SearchFields{
            get { return _searchFields; }
            set { _searchFields = value; }
        }

        public List<FacetGroup> Facets{
            get { return _facets; }
            set { _facets = value; }
        }
    }


    /// <summary>
    /// Response for log searches, with LogSearchMatch entries in Matches. Like the others it has no
    /// constructor, so Created stays DateTime.MinValue unless set.
    /// </summary>
    public class LogSearchResponse{
        private DateTime _created;
        private TimeSpan _queryTime;
        private List<LogSearchMatch> _matches;
        private int _indexTotal;
        private int _hitTotal;
        private int _lastId;
        private List<BELROREN.Search.Library.Core.SearchField> _searchFields;
        private List<FacetGroup> _facets;

        public DateTime Created{
            get { return _created; }
            set { _created = value; }
        }

        public TimeSpan QueryTime{
            get { return _queryTime; }
            set { _queryTime = value; }
        }

        public List<LogSearchMatch> Matches{
            get { return _matches; }
            set { _matches = value; }
        }

        public int IndexTotal{
            get { return _indexTotal; }
            set { _indexTotal = value; }
        }

        public int HitTotal{
            get { return _hitTotal; }
            set { _hitTotal = value; }
        }


        public int LastId{
            get { return _lastId; }
            set { _lastId = value; }
        }

        public List<BELROREN.Search.Library.Core.SearchField> SearchFields{
            get { return _searchFields; }
            set { _searchFields = value; }
        }

        /// <summary>
        /// Returns the stored list reference; null when the producer supplied no facets.
        /// </summary>
        public List<FacetGroup> Facets{
            get { return _facets; }
            set { _facets = value; }
        }
    }
}
