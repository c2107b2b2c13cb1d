/*
 * Hosts one singleton service object under WCF, exposing contract T at a single endpoint. The
 * constructors funnel into the RemoteEndpoint overload, defaulting to an unsecured NetTcpBinding,
 * and that overload creates the ServiceHost and its endpoint at once; callers then optionally add
 * metadata and call Open, and Dispose closes the host and drops it. Replacing RemoteEndpoint or
 * Binding after construction does not touch the endpoint already added.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace BELROREN.WCF.Communication
{
    public class ServiceHostWrapper<T> : IDisposable
    {
        private RemoteEndpoint _remoteEndpoint;

        public ServiceHostWrapper(object singeltonObject, string address)
            : this(singeltonObject, address, new NetTcpBinding(SecurityMode.None))
        {
        }

        public ServiceHostWrapper(object singeltonObject, string address, Binding binding)
            : this(singeltonObject, new RemoteEndpoint {Binding = binding, Address = new EndpointAddress(address)})
        {
        }

        public ServiceHostWrapper(object singeltonObject, RemoteEndpoint remoteEndpoint)
        {
            this._remoteEndpoint = remoteEndpoint;

            SingeltonObject = singeltonObject;
            this.Binding = _remoteEndpoint.Binding;

            ServiceHost = new ServiceHost(singeltonObject);
            // The contract description is built from T, so the singleton's class is expected to
            // implement T.
            ServiceHost.AddServiceEndpoint(new ServiceEndpoint(ContractDescription.GetContract(typeof (T)),
                                                               _remoteEndpoint.Binding, _remoteEndpoint.Address));
        }

        public object SingeltonObject { get; set; }

        public ServiceHost ServiceHost { get; set; }

        public Binding Binding { get; set; }

        public RemoteEndpoint RemoteEndpoint
        {
            get { return this._remoteEndpoint; }
            set { this._remoteEndpoint = value; }
        }

        #region IDisposable Members

        /// <summary>
        /// Close runs first and checks for null, so a wrapper whose ServiceHost was already cleared
        /// can be disposed again without error.
        /// </summary>
        public void Dispose()
        {
            Close();
            ServiceHost = null;
        }

        #endregion

        public static ServiceHostWrapper<T> Create(object singeltonObject, string address)
        {
            return new ServiceHostWrapper<T>(singeltonObject, address);
        }

        #region 起動/停止

        /// <summary>
        /// ホスト開始
        /// </summary>
        public void Open()
        {
            // Call IncludeMetadata before this, since host behaviors are applied when the host
            // opens.
            ServiceHost.Open();
        }

        /// <summary>
        /// ホスト停止
        /// </summary>
        public void Close()
        {
            if (ServiceHost != null)
                ServiceHost.Close();
        }

        #endregion

        /// <summary>
        /// メタデータをインクルードします
        /// </summary>
        /// <param name="httpGetEnabled">httpでメタデータを取得するかどうか</param>
        public void IncludeMetadata(bool httpGetEnabled)
        {
            // Publishes service metadata at the endpoint's own address, exported with WS-Policy
            // 1.5.
            var smb = new ServiceMetadataBehavior
                          {
                              HttpGetEnabled = httpGetEnabled,
                              MetadataExporter = {PolicyVersion = PolicyVersion.Policy15},
                              HttpGetUrl = _remoteEndpoint.Address.Uri,
                          };

            ServiceHost.Description.Behaviors.Add(smb);
        }
    }
}
