/*
 * Client-side proxy that forwards each host manager operation to a remote service reached at
 * Endpoint. Every method opens its own ServiceClientWrapper for IHostManagerContract, makes
 * exactly one remote call, and disposes the wrapper when the using block ends, so no connection is
 * held between calls. It keeps no other state, so calls can be made in any order. Failures raised
 * by the remote call are not caught here and reach the caller.
 */
using System;
using BELROREN.Crawler.Library.Contracts;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Core
{
	public class HostManagerClient : IHostManager
	{
		/// <summary>
		/// Both endpoints can be replaced only from inside this assembly, and each later call picks
		/// up the current Endpoint.
		/// </summary>
		public RemoteEndpoint Endpoint { get; internal set; }
		public RemoteEndpoint WorkerEndpoint { get; internal set; }

		public HostManagerClient(RemoteEndpoint hostManagerEndpoint, RemoteEndpoint workerEndpoint)
		{
			Endpoint = hostManagerEndpoint;
			WorkerEndpoint = workerEndpoint;
		}

		public void AddDocument(DocumentDescription description)
		{
			using (ServiceClientWrapper<IHostManagerContract> client = new ServiceClientWrapper<IHostManagerContract>(Endpoint))
			{
				client.RemoteObject.AddDocument(description);
			}
		}

		/// <summary>
		/// The params array lets callers pass zero or more source descriptions that link to the
		/// target description.
		/// </summary>
		public void AddUri(UriDescription toUriDescription, params UriDescription[] fromUriDescription)
		{
			using (ServiceClientWrapper<IHostManagerContract> client = new ServiceClientWrapper<IHostManagerContract>(Endpoint))
			{
				client.RemoteObject.AddUri(toUriDescription, fromUriDescription);
			}
		}

		/// <summary>
		/// The iWorker argument is not used; the host manager is sent WorkerEndpoint from the
		/// constructor, so batches are requested on behalf of that endpoint.
		/// </summary>
		public UriDescriptionBatch GetBatch(IWorker iWorker)
		{
			using (ServiceClientWrapper<IHostManagerContract> client = new ServiceClientWrapper<IHostManagerContract>(Endpoint))
			{
				return client.RemoteObject.GetBatch(WorkerEndpoint);
			}
		}

		public LinkFilter[] GetLinkFilters(string host)
		{
			using (ServiceClientWrapper<IHostManagerContract> client = new ServiceClientWrapper<IHostManagerContract>(Endpoint))
			{
				return client.RemoteObject.GetLinkFilters(host);
			}
		}

		public ContentFilter[] GetContentFilters(string host)
		{
			using (ServiceClientWrapper<IHostManagerContract> client = new ServiceClientWrapper<IHostManagerContract>(Endpoint))
			{
				return client.RemoteObject.GetContentFilters(host);
			}
		}

		public void AddUri(Uri uri)
		{
			using (ServiceClientWrapper<IHostManagerContract> client = new ServiceClientWrapper<IHostManagerContract>(Endpoint))
			{
				client.RemoteObject.AddUri(uri);
			}
		}

		public void AddWatchPoint(WatchPoint watchPoint)
		{
			using (ServiceClientWrapper<IHostManagerContract> client = new ServiceClientWrapper<IHostManagerContract>(Endpoint))
			{
				client.RemoteObject.AddWatchPoint(watchPoint);
			}
		}

        public HostRegistration RegisterHost(Host host)
		{
            using (ServiceClientWrapper<IHostManagerContract> client = new ServiceClientWrapper<IHostManagerContract>(Endpoint))
			{
				return client.RemoteObject.RegisterHost(host);
			}
		}
	}
}
