/*
 * Declares the WCF service for host analysis: it accepts a host with its uris and an endpoint, and
 * lists queued and processed jobs.
 */
using System.ServiceModel;
using BELROREN.Crawler.Library.Core;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Contracts
{
    [ServiceContract]
    public interface IHostAnalyzerContract:IServiceHost
    {
        [OperationContract]
        bool AnalyzeHost(Host host, string[] uris, RemoteEndpoint remoteEndpoint);

        [OperationContract]
        HostAnalyzerJob[] GetJobQueue();

        [OperationContract]
        HostAnalyzerJob[] GetProcessedJobs();
    }
}
