/*
 * Exposes one shared HostSystemManager as a single-instance WCF service. Each contract call is
 * passed through unchanged, so the manager's results and exceptions reach the remote caller as the
 * manager produces them.
 */
using System;
using System.ServiceModel;
using BELROREN.Crawler.Library.Contracts;
using BELROREN.Crawler.Library.Core;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Wrappers
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class HostHostSystemManagerWrapper : IHostSystemManagerContract, IServiceHost
    {
        public HostSystemManager HostSystemManager { get; set; }

        public HostHostSystemManagerWrapper(HostSystemManager hostSystemManager)
        {
            HostSystemManager = hostSystemManager;
        }
        
        public void RegisterSystem(RemoteEndpoint remoteEndpoint)
        {
            HostSystemManager.RegisterSystem(remoteEndpoint);
        }

        public void RegisterHostToSystem(Host host, RemoteEndpoint remoteEndPoint)
        {
            // Throws when the host is already mapped to a different endpoint.
            HostSystemManager.RegisterHostToSystem(host, remoteEndPoint);
        }

        public RemoteEndpoint GetSystem(Uri uri)
        {
            // For a host with no mapping, this returns the default value and queues the URI for
            // the manager's ProcessData to forward later.
            return HostSystemManager.GetSystem(uri);
        }

        public void AddWatchPoint(WatchPoint watchPoint)
        {
            HostSystemManager.AddWatchPoint(watchPoint);
        }

        public HostSystemRegistration[] GetSystemRegisterd()
        {
            return HostSystemManager.GetSystemRegisterd();
        }

        public string Version()
        {
            return HostSystemManager.GetType().Assembly.GetName().Version.ToString();
        }
    }
}
