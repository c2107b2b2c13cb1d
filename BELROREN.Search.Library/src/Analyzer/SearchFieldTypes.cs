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
        Integer,
        // Other names for the members above; a value is sent by its first name.
        Text = String,
        Datetime = DateTime,
        Numeric = Integer,
        Int = Integer,
        Int64 = Integer
    }
}
