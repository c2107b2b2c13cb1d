/*
 * Builds a client for a contract derived from IServiceHost and probes it at once:
 * CreateServiceWrapper opens a channel from Binding and EndpointAddress, calls Version, and
 * records in IsConnected whether that round trip succeeded. A failed probe is written to the debug
 * output and the wrapper is still returned.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace BELROREN.WCF.Communication
{
    public class WcfClientWrapper<T> where T : IServiceHost
    {
        public Binding Binding { get; set; }

        public EndpointAddress EndpointAddress { get; set; }

        public WcfClientWrapper()
        {
        }

        public WcfClientWrapper(string uri)
        {
            this.EndpointAddress = new EndpointAddress(uri);

            this.Binding = new NetTcpBinding(SecurityMode.None);
        }

        public ServiceClientWrapper<T> CreateServiceWrapper()
        {
            var tmp = new ServiceClientWrapper<T>(Binding, EndpointAddress);

            try
            {
                tmp.RemoteObject.Version();
                tmp.IsConnected = true;
            }
            catch (Exception exception)
            {
                Debug.WriteLine(exception);
                tmp.IsConnected = false;
            }

            return tmp;
        }
    }
}
