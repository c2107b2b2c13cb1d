using System;
using System.ServiceModel;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// Represents an node system registration
    /// </summary>
    [ServiceContract]
    public class HostSystemRegistration
    {
        /// <summary>
        /// The endpoint information
        /// </summary>
        public RemoteEndpoint Endpoint { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// the date when registered
        /// </summary>
        public DateTime Registered { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// The date when modified
        /// </summary>
        public DateTime Modified { [OperationContract] get; [OperationContract] set; }
    }
}
