namespace BELROREN.Search.Library.Search
{
    /// <summary>
    /// One facet value and the number of hits that have it.
    /// </summary>
    public class Facet
    {
        /// <summary>
        /// Gets or sets the count for this facet.
        /// </summary>
        /// <value>The count.</value>
        public long Count { get; set; }

        /// <summary>
        /// Gets or sets the value of this facet
        /// </summary>
        /// <value>The facet value</value>
        public string Value { get; set; }

        /// <summary>
        /// Returns the string representation of this fact. Great for debugging
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The value is printed first, then the count, for example "red:12".
            return string.Format("{1}:{0}",Count,Value);
        }
    }
}
