/*
 * Client-side IWorker proxy that forwards each call to a remote worker service reached at
 * RemoteEndpoint. Each method opens its own ServiceClientWrapper for IWorkerContract, makes one
 * remote call and disposes it, so nothing stays connected between calls.
 */
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library
{
	public class WorkerContractClient : IWorker
	{

		/// <summary>
		/// Read on every call, so assigning a new endpoint redirects all later calls.
		/// </summary>
		public RemoteEndpoint RemoteEndpoint { get; set; }

		public WorkerContractClient(RemoteEndpoint remoteEndpoint)
		{
			RemoteEndpoint = remoteEndpoint;
		}

		/// <summary>
		/// Version is not part of IWorker and is available only through this concrete class.
		/// </summary>
		public string Version()
		{
			using (ServiceClientWrapper<BELROREN.Crawler.Library.Contracts.IWorkerContract> client = new ServiceClientWrapper<BELROREN.Crawler.Library.Contracts.IWorkerContract>(RemoteEndpoint))
			{
				return client.RemoteObject.Version();
			}
		}

		public BatchDescription QueueStatus()
		{
			using (ServiceClientWrapper<BELROREN.Crawler.Library.Contracts.IWorkerContract> client = new ServiceClientWrapper<BELROREN.Crawler.Library.Contracts.IWorkerContract>(RemoteEndpoint))
			{
				return client.RemoteObject.QueueStatus();
			}
		}

		public void TriggerMoreData()
		{
			using (ServiceClientWrapper<BELROREN.Crawler.Library.Contracts.IWorkerContract> client = new ServiceClientWrapper<BELROREN.Crawler.Library.Contracts.IWorkerContract>(RemoteEndpoint))
			{
				client.RemoteObject.TriggerMoreData();
			}
		}
	}
}
