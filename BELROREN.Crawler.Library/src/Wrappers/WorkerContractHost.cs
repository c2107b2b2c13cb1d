/*
 * Server-side adapter exposing a Worker through the worker service contract by delegating each
 * operation to it.
 */
using BELROREN.Crawler.Library.Contracts;
using BELROREN.Crawler.Library.Core;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Wrappers
{
	public class WorkerContractHost : IWorkerContract, IServiceHost
	{
		public Worker Worker { get; set; }

		public WorkerContractHost(Worker worker)
		{
			Worker = worker;
		}

		/// <summary>
		/// Reports the assembly version of the Worker's runtime type, so a null Worker throws here.
		/// </summary>
		public string Version()
		{
			return Worker.GetType().Assembly.GetName().Version.ToString();
		}

		public BatchDescription QueueStatus()
		{
			return Worker.QueueStatus();
		}

		public void TriggerMoreData()
		{
			Worker.TriggerMoreData();
		}
	}
}
