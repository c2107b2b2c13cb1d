using System.Collections.Generic;

namespace BELROREN.Search.Library.Search
{
    /// <summary>
    /// A group of one or more field names, along with the facet values counted for them.
    /// </summary>
    public class FacetGroup
    {
        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>The fields.</value>
        public List<string> Fields
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the search facets
        /// </summary>
        /// <value>The search facets</value>
        public List<Facet> Facets
        {
            get;
            set;
        }
    }
}
