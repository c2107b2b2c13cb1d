/*
 * Wraps a WCF ChannelFactory for contract T and the proxy it creates, so callers reach the remote
 * service through RemoteObject and release the factory by disposing the wrapper. Each constructor
 * with arguments builds the factory from a binding and immediately creates a channel to the given
 * address; the parameterless one creates neither, leaving RemoteObject at its default and Dispose
 * with nothing to do. IsConnected is only a flag that callers set, as WcfClientWrapper does after
 * a probe call.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace BELROREN.WCF.Communication
{
    public class ServiceClientWrapper<T> : IDisposable
    {
        private readonly ChannelFactory<T> _channelFactory;

        public ServiceClientWrapper(RemoteEndpoint remoteEndpoint)
        {
            this.Binding = remoteEndpoint.Binding;
            this._channelFactory = new ChannelFactory<T>(Binding);
            this.RemoteObject = this._channelFactory.CreateChannel(remoteEndpoint.Address);
        }

        public ServiceClientWrapper()
        {
            this.RemoteObject = default(T);
        }

        /// <summary>
        /// A bare address string gets an unsecured NetTcpBinding, so it suits only net.tcp
        /// addresses.
        /// </summary>
        public ServiceClientWrapper(string address)
        {
            this.Binding = new NetTcpBinding(SecurityMode.None);
            this._channelFactory = new ChannelFactory<T>(Binding);
            this.RemoteObject = this._channelFactory.CreateChannel(new EndpointAddress(address));
        }

        public ServiceClientWrapper(string address, Binding binding)
        {
            this.Binding = binding;
            this._channelFactory = new ChannelFactory<T>(Binding);
            this.RemoteObject = this._channelFactory.CreateChannel(new EndpointAddress(address));
        }

        public ServiceClientWrapper(Binding binding, EndpointAddress endpoint)
        {
            this._channelFactory = new ChannelFactory<T>(binding);
            this.RemoteObject = this._channelFactory.CreateChannel(endpoint);
        }

        public Binding Binding { get; set; }

        public T RemoteObject { get; private set; }

        public bool IsConnected { get; set; }

        #region IDisposable Members

        /// <summary>
        /// Communication and timeout failures while closing fall back to Abort and are swallowed;
        /// any other exception also aborts the factory and is then rethrown.
        /// </summary>
        public void Dispose()
        {
            if (_channelFactory != null)
            {
                try
                {
                    ((IDisposable) _channelFactory).Dispose();
                }
                catch (CommunicationException)
                {
                    _channelFactory.Abort();
                }
                catch (TimeoutException)
                {
                    _channelFactory.Abort();
                }
                catch (Exception)
                {
                    _channelFactory.Abort();
                    throw;
                }
            }
        }

        #endregion

        public static ServiceClientWrapper<T> Create(string address)
        {
            return new ServiceClientWrapper<T>(address);
        }
    }
}
