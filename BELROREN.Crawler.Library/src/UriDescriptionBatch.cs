/*
 * Pairs batch metadata with the URI descriptions it holds, for transfer over the service contract.
 */
using System.ServiceModel;

namespace BELROREN.Crawler.Library
{
    [ServiceContract]
    public class UriDescriptionBatch
    {
        public BatchDescription Description { [OperationContract] get; [OperationContract] set; }

        public UriDescription[] Uris { [OperationContract] get; [OperationContract] set; }
    }
}
