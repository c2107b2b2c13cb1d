using System;
using BELROREN.Search.Library.Search;
using System.Xml.Serialization;
using System.ServiceModel;
namespace BELROREN.Search.Library.Search
{
    public class Sort
    {
        /// <summary>
        /// Gets or sets the type of the sort.
        /// </summary>
        /// <value>The type of the sort.</value>
        public SortTypes SortType { get; set; }
        /// <summary>
        /// Used only when SortType is Field.
        /// </summary>
        public String Field { get; set; }
        public SortOrderTypes OrderBy { get; set; }
        public override string ToString()
        {
            // Shows all three settings, which helps when logging a request.
            return String.Format("Sort ( Type = {0}, Field = {1}, OrderBy = {2})", SortType, Field, OrderBy);
        }
    }

}
