/*
 * Attribute that marks a property for the search engine with a type, a display name and flags for
 * storing, indexing, excluding, unique identity and default field. Every constructor chains to the
 * parameterless one, which sets the defaults. Each overload then overrides only its own values,
 * and named arguments set the rest.
 */
using System;
using BELROREN.Search.Library.Analyzer;

namespace BELROREN.Search.Library.Core
{
    public class SearchField:Attribute
    {
        public SearchField()
        {
            Type = SearchFieldTypes.String;
            Storable = true;
            Indexable = true;
            Exclude = false;
            DisplayName = null;
            UniqueIdentifier = false;
            DefaultField = false;
        }

        public SearchField(SearchFieldTypes type) : this()
        {
            this.Type = type;
        }

        public SearchField(string name) : this()
        {
            this.DisplayName = name; 
        }

        /// <summary>
        /// For example, SearchField(false, true) gives Storable false and Indexable true, and every
        /// other default is kept.
        /// </summary>
        public SearchField(bool storable, bool indexable) : this()
        {
            this.Storable = storable;
            this.Indexable = indexable;
        }
         
        public SearchField(bool exclude) : this()
        {
            this.Exclude = exclude;
        }

        public SearchFieldTypes Type { get; set; }
        public string DisplayName { get; set; }
        public bool Storable { get; set; }
        public bool UniqueIdentifier { get; set; }
        public bool Indexable { get; set; }
        public bool Exclude { get; set; }
        public bool DefaultField { get; set; }
    }
}
