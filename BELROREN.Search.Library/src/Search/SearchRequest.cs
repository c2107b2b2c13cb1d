using System;
using System.Collections.Generic;

namespace BELROREN.Search.Library.Search
{
    public class SearchRequest
    {
        public DateTime Created
        {
            get;
            set;
        }

        /// <summary>
        /// PageSize and PageNumber together select which slice of the hits is returned.
        /// </summary>
        public int PageSize
        {
            get;
            set;
        }

        public int PageNumber
        {
            get;
            set;
        }

        public Sort SortOrder
        {
            get;
            set;
        }

        public string Query
        {
            get;
            set;
        }

        /// <summary>
        /// When set, matches can be returned without their objects filled in, which keeps responses
        /// small.
        /// </summary>
        public bool ExcludeObject
        {
            get;
            set;
        }
        
        public List<FacetGroup> FacetGroups
        {
            get;
            set;
        }

        public override string ToString()
        {
            // The placeholder numbers are out of order so that ExcludeObject is printed before
            // SortOrder.
            return String.Format("SearchRequst( Created = {0}, Pagesize = {1}, Pagenumber = {2}, ExcludeObject = {5}, SortOrder = {3}, Query = {4} )", Created, PageSize, PageNumber, SortOrder, Query, ExcludeObject);
        }

        /// <summary>
        /// Gets or sets the override default search fields. This allows you to override the default search fields of the search engine.
        /// </summary>
        /// <value>The override default search fields.</value>
        public List<string> OverrideDefaultSearchFields
        {
            get;
            set;
        }

    }
}
