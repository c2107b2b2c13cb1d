namespace BELROREN.Crawler.Library
{
    /// <summary>
    /// A watched blog; adds its name, category and language to the watched address.
    /// </summary>
    public class BlogWatchPoint : WatchPoint
    {
        #region Public Properties

        /// <summary>
        /// The name of the blog
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Blog category see category
        /// </summary>
        public Category Category { get; set; }

        /// <summary>
        /// Blog language see language
        /// </summary>
        public Language Language { get; set; }
        #endregion

    }
}
