using System;

namespace BELROREN.Search.Library.Analyzer
{
    /// <summary>
    /// Types of fields that the search engine understands and processes
    /// </summary>
    public enum SearchFieldTypes
    {
        /// <summary>
        /// Tells the engine how a field's value is to be indexed.
        /// </summary>
        String,
        DateTime,
        Integer
    }
}
