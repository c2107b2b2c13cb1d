/*
 * Holds a binding and address that callers set before calling Create, which builds a
 * ServiceClientWrapper channel to that endpoint for contract T; neither value is checked here.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace BELROREN.WCF.Communication
{
    public class ServiceClient<T>
    {
        public Binding Binding { get; set; }

        public EndpointAddress Address { get; set; }

        public ServiceClient()
        {
        }

        public ServiceClientWrapper<T> Create()
        {
            var instance = new ServiceClientWrapper<T>(this.Binding, Address);

            return instance;
        }
    }
}
