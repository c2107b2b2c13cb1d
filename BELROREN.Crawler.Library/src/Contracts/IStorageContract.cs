/*
 * Declares a WCF service contract whose single member returns storage information.
 */
using System.ServiceModel;
using BELROREN.Crawler.Library.Core;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Contracts
{
    [ServiceContract]
    public interface IStorageContract:IServiceHost
    {
        StorageInfo GetStorageInfo();
    }
}
