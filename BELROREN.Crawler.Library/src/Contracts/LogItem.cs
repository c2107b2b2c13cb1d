/*
 * Describes a log entry for the search index, where SearchField attributes mark which properties
 * are indexed, under which display names and field types, with Id as the unique key.
 */
using System;
using BELROREN.Search.Library.Core;
using BELROREN.Search.Library.Analyzer;

namespace BELROREN.Crawler.Library.Contracts
{
    public class LogItem
    {
        [SearchField(SearchFieldTypes.Datetime, DisplayName = "Created")]
        public DateTime Created { get; set; }

        [SearchField(DisplayName = "Title", DefaultField = true)]
        public string Title { get; set; }

        [SearchField(DisplayName = "Body", DefaultField = true)]
        public string Body { get; set; }

        /// <summary>
        /// Type and ObjectId carry no SearchField attribute, and ObjectId is nullable, so an entry
        /// need not point at an object.
        /// </summary>
        public LogItemTypes Type { get; set; }

        [SearchField(DisplayName = "Id", UniqueIdentifier = true, Type = SearchFieldTypes.Numeric)]
        public int Id { get; set; }

        public int? ObjectId { get; set; }

        [SearchField(DisplayName = "ObjectType", DefaultField=true)]
        public string ObjectType { get; set; }
    }
}
