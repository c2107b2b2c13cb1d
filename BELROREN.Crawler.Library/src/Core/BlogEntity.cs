/*
 * Defines one crawled blog item and its search-index schema. Each property carries a SearchField
 * attribute that names its display field, and Id is the field marked as the unique identifier. The
 * XmlInclude attributes name BlogElementLink and BlogElement for the XML serializer.
 */
using System;
using System.ServiceModel;
using BELROREN.Search.Library.Core;
using System.Xml.Serialization;
using BELROREN.Search.Library.Analyzer;

namespace BELROREN.Crawler.Library.Core
{
    [ServiceContract]
    [XmlInclude(typeof(BlogElementLink))]
    [XmlInclude(typeof(BlogElement))]
    public class BlogEntity
    {
        [SearchField(SearchFieldTypes.Int, UniqueIdentifier = true, DisplayName = "Id")]
        public int Id { get; set; }

        [SearchField(true, DisplayName = "Uri")]
        public string Uri { get; set; }

        [SearchField(DisplayName = "ParentUri")]
        public string ParentUri { get; set; }

        [SearchField(DisplayName = "ParentId")]
        public int? ParentId { get; set; }

        [SearchField(DisplayName = "Type")]
        public BlogEntityType Type { get; set; }

        [SearchField(true, DisplayName = "Value")]
        public string Value { get; set; }

        [SearchField(DisplayName = "Date")]
        public DateTime Date { get; set; }

        [SearchField(DisplayName = "WatchPointId")]
        public int WatchPointId { get; set; }

        [SearchField(DisplayName = "DocumentId")]
        public int DocumentId { get; set; }

        /// <summary>
        /// Declared with the base type, so the serializer learns the concrete element types only
        /// from the XmlInclude attributes on the class.
        /// </summary>
        [SearchField(DisplayName = "BaseBlogElement")]
        public BaseBlogElement[] Elements { get; set; }

        [SearchField(DisplayName = "Encoding")]
        public string Encoding { get; set; }

        [SearchField(DisplayName = "EntityIdentifier")]
        public string EntityIdentifier { get; set; }
    }
}
