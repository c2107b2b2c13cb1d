/*
 * Declares the WCF service for a worker: it reports its queue status and can be triggered for more
 * data.
 */
using System.ServiceModel;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Contracts
{
    [ServiceContract]
    public interface IWorkerContract:IServiceHost
    {
        [OperationContract]
        BatchDescription QueueStatus();

        [OperationContract]
        void TriggerMoreData();
    }
}
