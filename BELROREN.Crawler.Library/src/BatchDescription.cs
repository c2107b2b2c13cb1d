using System;
using System.ServiceModel;
using BELROREN.Crawler.Library.Contracts;

namespace BELROREN.Crawler.Library
{
    /// <summary>
    /// Describes a Batch
    /// </summary>
    [ServiceContract]
    public class BatchDescription
    {
        #region Public Properties

        /// <summary>
        /// Priority of the batch execution within all other batches
        /// </summary>
        public int Priority { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Batch was created
        /// </summary>
        public DateTime Created { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Batch was last modified
        /// </summary>
        public DateTime Modified { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Status of the batch 
        /// </summary>
        public UriDescriptionBatchStatus Status { [OperationContract] get; [OperationContract] set; }

        #endregion
    }
}
