/*
 * Calls a remote worker over WCF at a fixed endpoint. Each method opens its own
 * ServiceClientWrapper for IWorkerContract, makes one call through RemoteObject, and disposes the
 * wrapper when the using block ends, so the endpoint is the only state kept between calls.
 */
namespace BELROREN.Crawler.Library.Wrappers
{
    using WCF.Communication;
    using Core;
    using Contracts;

    public class WorkerClient : IWorker
    {
        #region Fields

        private readonly RemoteEndpoint _endpoint;

        #endregion

        #region Constructors

        public WorkerClient(RemoteEndpoint endpoint)
        {
            _endpoint = endpoint;
        }

        #endregion

        #region IWorker Members

        public BatchDescription QueueStatus()
        {
            using (var client = new ServiceClientWrapper<IWorkerContract>(_endpoint))
            {
                return client.RemoteObject.QueueStatus();
            }
        }

        public void TriggerMoreData()
        {
            using (var client = new ServiceClientWrapper<IWorkerContract>(_endpoint))
            {
                client.RemoteObject.TriggerMoreData();
            }
        }

        #endregion
    }
}
