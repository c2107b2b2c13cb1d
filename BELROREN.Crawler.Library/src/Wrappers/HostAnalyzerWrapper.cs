/*
 * Exposes one shared HostAnalyzer as a single-instance WCF service and passes each contract call
 * straight through to it.
 */
using System.ServiceModel;
using BELROREN.Crawler.Library.Contracts;
using BELROREN.Crawler.Library.Core;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Wrappers
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class HostAnalyzerWrapper : IHostAnalyzerContract, IServiceHost
    {
        public HostAnalyzer HostAnalyzer { get; set; }

        public HostAnalyzerWrapper(HostAnalyzer hostAnalyzer)
        {
            HostAnalyzer = hostAnalyzer;
        }

        public bool AnalyzeHost(Host host, string[] uris, RemoteEndpoint remoteEndpoint)
        {
            // Ids start at 0 and count up, so this reports true once the job is queued.
            return HostAnalyzer.AnalyzeHost(host, uris, remoteEndpoint) >= 0;
        }

        public HostAnalyzerJob[] GetJobQueue()
        {
            return HostAnalyzer.GetJobQueue();
        }

        public HostAnalyzerJob[] GetProcessedJobs()
        {
            return HostAnalyzer.GetProcessedJobs();
        }

        public string Version()
        {
            // Reports the version of the assembly that defines the analyzer's type.
            return HostAnalyzer.GetType().Assembly.GetName().Version.ToString();
        }
    }
}
