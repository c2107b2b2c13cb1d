/*
 * Declares the WCF service that registers crawler systems by endpoint, assigns hosts to them,
 * finds the system for a uri, takes watch points and lists the registered systems.
 */
using System.ServiceModel;
using BELROREN.Crawler.Library.Core;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Contracts
{
    [ServiceContract]
    public interface IHostSystemManagerContract:IServiceHost
    {
        [OperationContract]
        void RegisterSystem(RemoteEndpoint remoteEndpoint);

        [OperationContract]
        void RegisterHostToSystem(Host host, RemoteEndpoint remoteEndPoint);

        [OperationContract]
        RemoteEndpoint GetSystem(System.Uri uri);
        [OperationContract]
        void AddWatchPoint(WatchPoint watchPoint);

        [OperationContract]
        HostSystemRegistration[] GetSystemRegisterd();
    }
}
