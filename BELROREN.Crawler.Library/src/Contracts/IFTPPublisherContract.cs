using System.ServiceModel;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Contracts
{
    /// <summary>
    /// Service contract of the FTP publisher host; it offers only Version().
    /// </summary>
    [ServiceContract]
    public interface IFTPPublisherContract : IServiceHost
    {
    }
}
