using System;
using System.ServiceModel;

namespace BELROREN.Crawler.Library
{
    /// <summary>
    /// Represent a filter based on regular expression used to modify URIs
    /// </summary>
    [ServiceContract]
    public class LinkFilter
    {
        #region Public Properties

        /// <summary>
        /// The date when created
        /// </summary>
        public DateTime Created { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// The date when modified
        /// </summary>
        public DateTime Modified { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// The name of the LinkFilter
        /// </summary>
        public string Name { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// The regexp matcher
        /// </summary>
        public string Match { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Replacement rule
        /// </summary>
        public string Replace { [OperationContract] get; [OperationContract] set; }

        #endregion
    }
}
