using System;

namespace BELROREN.Crawler.Library
{
    /// <summary>
    /// An address to watch, with the time it was added.
    /// </summary>
    public class WatchPoint
    {
        #region Public Properties

        /// <summary>
        /// The date when created
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// The uri
        /// </summary>
        public Uri Uri { get; set; }


        #endregion
    }
}
