/*
 * Records the state of a link from one URI to another for the search index, with FromUri as the
 * unique key, creation and modification times, an optional entity id and a message.
 */
using System;
using System.Collections.Generic;
using BELROREN.Crawler.Library.Core;
using BELROREN.Search.Library.Core;
using BELROREN.Search.Library.Analyzer;

namespace BELROREN.Crawler.Library.Contracts
{
    public class UriState
    {
        public UriState()
        {
            // Log starts as an empty list, so entries can be added without a null check; it
            // carries no SearchField attribute.
            Log = new List<TimeStampValue>();
        }

        [SearchField(SearchFieldTypes.Text, DisplayName = "FromUri", DefaultField = true, UniqueIdentifier = true)]
        public string FromUri { get; set; }

        [SearchField(SearchFieldTypes.Text, DisplayName = "ToUri")]
        public string ToUri { get; set; }

        /// <summary>
        /// Value is an enum but is indexed as a text field.
        /// </summary>
        [SearchField(SearchFieldTypes.Text, DisplayName = "Value")]
        public UriStates Value { get; set; }

        [SearchField(SearchFieldTypes.Datetime, DisplayName = "Created")]
        public DateTime Created { get; set; }

        [SearchField(SearchFieldTypes.Datetime, DisplayName = "Modified")]
        public DateTime Modified { get; set; }

        [SearchField(SearchFieldTypes.Numeric, DisplayName = "EntityId")]
        public int? EntityId { get; set; }

        public List<TimeStampValue> Log { get; set; }

        [SearchField(SearchFieldTypes.Text, DisplayName = "Message")]
        public string Message { get; set; }
    }
}
