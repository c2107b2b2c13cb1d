/*
 * Indexes three items into a SearchEngineCore in a fresh temporary folder and checks query
 * matching, facet counts, lookup by Id, update, delete, range queries and sorted paging. The
 * constructor sets StoragePath before Initialize and Add, and Dispose calls Uninitialize before
 * deleting the folder. The Search helper packs query, paging, sort and facet fields into a
 * SearchRequest, and Ids reduces a response to its matched Ids in result order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELROREN.Search.Library.Analyzer;
using BELROREN.Search.Library.Core;
using BELROREN.Search.Library.Search;
using Xunit;

namespace BELROREN.Tests
{
    public class SearchEngineCoreTests : IDisposable
    {
        /// <summary>
        /// Id carries UniqueIdentifier, which the tests use for Get, Update and Delete and which
        /// each match reports as its Identifier.
        /// </summary>
        public class Item
        {
            [SearchField(SearchFieldTypes.Int, UniqueIdentifier = true, DisplayName = "Id")]
            public int Id { get; set; }
            [SearchField(DefaultField = true, DisplayName = "Name")]
            public string Name { get; set; }
            [SearchField(SearchFieldTypes.Text, DisplayName = "State")]
            public string State { get; set; }
            [SearchField(SearchFieldTypes.Datetime, DisplayName = "Created")]
            public DateTime Created { get; set; }
            [SearchField(SearchFieldTypes.Numeric, DisplayName = "EntityId")]
            public int? EntityId { get; set; }
        }

        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets its own index folder.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "search-" + Guid.NewGuid().ToString("N"));
        readonly SearchEngineCore<Item> _engine = new SearchEngineCore<Item>();

        public SearchEngineCoreTests()
        {
            _engine.StoragePath = _folder;
            _engine.Initialize();
            _engine.Add(
                new Item { Id = 1, Name = "alpha one", State = "Running", Created = new DateTime(2020, 1, 10), EntityId = 5 },
                new Item { Id = 2, Name = "alpha two", State = "Stopped", Created = new DateTime(2020, 3, 10), EntityId = 5 },
                new Item { Id = 3, Name = "beta", State = "Running", Created = new DateTime(2021, 5, 1), EntityId = 7 });
        }

        public void Dispose()
        {
            _engine.Uninitialize();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Each facet field name becomes its own single-field FacetGroup; page is zero-based, as
        /// page 1 of size 2 returns the third hit.
        /// </summary>
        SearchResponse<Item> Search(string query, int pageSize = 10, int page = 0, Sort sort = null, params string[] facetFields)
        {
            return _engine.Search(new SearchRequest
            {
                Query = query, PageSize = pageSize, PageNumber = page, SortOrder = sort,
                FacetGroups = facetFields.Select(f => new FacetGroup { Fields = new List<string> { f } }).ToList()
            });
        }

        static int[] Ids(SearchResponse<Item> response)
        {
            return response.Matches.Select(m => m.Object.Id).ToArray();
        }

        [Fact]
        public void SearchFindsMatchesAndCountsFacetsOverAllHits()
        {
            // Only one match comes back at page size 1, yet HitTotal and the facet counts cover
            // both alpha hits, and IndexTotal counts all three items.
            var response = Search("alpha", pageSize: 1, facetFields: "State");

            Assert.Equal(2, response.HitTotal);
            Assert.Equal(3, response.IndexTotal);
            var match = Assert.Single(response.Matches);
            Assert.Equal(match.Object.Id.ToString(), match.Identifier);
            Assert.Equal("Item", match.TypeOf);
            // Facet values come back lowercased although the stored State values are capitalized.
            Assert.Equal(new[] { "running:1", "stopped:1" }, response.Facets.Single().Facets.Select(f => f.ToString()));

            // Items 1 and 2 share EntityId 5 but only item 1 is Running, so AND leaves one hit;
            // the lowercase term still matches "Running".
            Assert.Equal(new[] { 1 }, Ids(Search("EntityId:5 AND State:running")));

            var none = Search("gamma", facetFields: "State");
            Assert.Equal(0, none.HitTotal);
            Assert.Empty(none.Matches);
            Assert.Empty(none.Facets.Single().Facets);
        }

        [Fact]
        public void GetUpdateAndDeleteFindTheObjectByItsNumericId()
        {
            Assert.Equal("beta", _engine.Get(new Item { Id = 3 }).Name);
            Assert.Null(_engine.Get(new Item { Id = 9 }));

            // The empty query still counts three hits afterwards, so Update replaces item 3 rather
            // than adding a copy.
            _engine.Update(new Item { Id = 3, Name = "gamma", State = "Running", Created = new DateTime(2021, 5, 1) });
            Assert.Equal("gamma", _engine.Get(new Item { Id = 3 }).Name);
            Assert.Equal(3, Search("").HitTotal);

            _engine.Delete(new Item { Id = 3 });
            Assert.Null(_engine.Get(new Item { Id = 3 }));
            Assert.Equal(0, Search("gamma").HitTotal);
        }

        [Fact]
        public void RangesOnNumericAndDateFieldsMatchByValue()
        {
            // Results are sorted before comparing, so the test does not rely on the engine's
            // order.
            Assert.Equal(new[] { 1, 2 }, Ids(Search("Id:[1 TO 2]")).OrderBy(i => i));
            // Item 1, created 2020-01-10, falls before the lower bound 2020-02-01, leaving items 2
            // and 3.
            Assert.Equal(new[] { 2, 3 }, Ids(Search("Created:[2020-02-01 TO 2021-12-31]")).OrderBy(i => i));
            // "*" leaves that end of the range open.
            Assert.Equal(new[] { 1, 2 }, Ids(Search("Id:[* TO 2]")).OrderBy(i => i));
            Assert.Equal(new[] { 2, 3 }, Ids(Search("Created:[2020-02-01 TO *]")).OrderBy(i => i));
        }

        [Fact]
        public void SortByFieldAndPageThroughTheHits()
        {
            var byDate = new Sort { SortType = SortTypes.Date, Field = "Created", OrderBy = SortOrderTypes.Descending };
            // Descending by Created orders 3 (2021), 2 (March 2020), 1 (January 2020); page 0 of
            // size 2 holds the first two.
            Assert.Equal(new[] { 3, 2 }, Ids(Search("", 2, 0, byDate)));
            var lastPage = Search("", 2, 1, byDate);
            Assert.Equal(new[] { 1 }, Ids(lastPage));
            // Index is the position among all hits, 2 for the third, not the position within the
            // page.
            Assert.Equal(2, lastPage.Matches.Single().Index);

            var byId = new Sort { SortType = SortTypes.Field, Field = "Id", OrderBy = SortOrderTypes.Ascending };
            Assert.Equal(new[] { 1, 2, 3 }, Ids(Search("", sort: byId)));
        }
    }
}
