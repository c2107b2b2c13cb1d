/*
 * Describes a WCF endpoint as an address plus a binding, chosen from the URI scheme or rebuilt
 * from XML, with static helpers that find a free local port and a local IP address. Equals,
 * GetHashCode and ToString all read Address.Uri alone, so Address must be set before they run.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BELROREN.WCF.Communication
{
    public class RemoteEndpoint : IXmlSerializable, IEquatable<RemoteEndpoint>
    {
        /// <summary>
        /// 置き換わります 非推奨
        /// </summary>
        public System.ServiceModel.Channels.Binding Binding
        {
            get { return _Binding; }
            set { _Binding = value; }
        }

        /// <summary>
        /// 置き換わります 非推奨
        /// </summary>
        public System.ServiceModel.EndpointAddress Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
        private Binding _Binding;


        private EndpointAddress _Address;


        public RemoteEndpoint()
        {
        }

        public RemoteEndpoint(string address)
        {
            this.Address = new EndpointAddress(address);

            // Picks the binding by prefix: https addresses also start with "http" and so get
            // WSHttpBinding, whose receive limit is raised to Int32.MaxValue bytes, while net.tcp
            // and every other scheme get an unsecured NetTcpBinding.
            if (address.StartsWith("http"))
            {
                //HTTPの場合
                this.Binding = new WSHttpBinding(SecurityMode.None);
                ((WSHttpBinding) this.Binding).MaxReceivedMessageSize = 2147483647;
            }
            else if (address.StartsWith("net.tcp"))
            {
                //TCPの場合
                this.Binding = new NetTcpBinding(SecurityMode.None);
            }
            else
            {
                //それ以外？
                this.Binding = new NetTcpBinding(SecurityMode.None);
            }
        }

        public override int GetHashCode()
        {
            return this.Address.Uri.GetHashCode();
        }

        /// <summary>
        /// Equality and hashing use only the URI, so endpoints differing only in binding are equal,
        /// and an endpoint equals a Uri object of the same value.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as RemoteEndpoint;
            if (other != null)
                return this.Equals(other);

            return this.Address.Uri.Equals(obj);
        }

        public override string ToString()
        {
            return this.Address.Uri.ToString();
        }

        public bool Equals(RemoteEndpoint other)
        {
            return this.Address.Uri.Equals(other.Address.Uri);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects WriteXml's element inside an outer wrapper: the first Read steps off the
        /// wrapper's start tag, and nothing is assigned unless the next element is named with this
        /// object's full type name.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            //ヘッダーの読み飛ばし
            reader.Read();

            if (reader.MoveToContent() == XmlNodeType.Element
                && reader.LocalName == this.GetType().ToString())
            {
                string address = reader["Address"];
                string bindingType = reader["Binding"];

                this.Address = new EndpointAddress(address);

                // A binding name other than the two known types, or a missing attribute, leaves
                // Binding unchanged although Address is replaced.
                if (bindingType == typeof (NetTcpBinding).FullName)
                    this.Binding = new NetTcpBinding(SecurityMode.None);
                else if (bindingType == typeof (WSHttpBinding).FullName)
                {
                    this.Binding = new WSHttpBinding(SecurityMode.None);
                    ((WSHttpBinding) this.Binding).MaxReceivedMessageSize = 2147483647;
                }

                // Skip passes the empty inner element; ReadEndElement then consumes the wrapper's
                // closing tag.
                reader.Skip();
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes one empty element named by the runtime type's full name, with the URI and the
        /// binding's full type name as attributes.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(this.GetType().ToString());
            writer.WriteAttributeString("Address", this.Address.Uri.ToString());
            writer.WriteAttributeString("Binding", this.Binding.GetType().FullName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Port 0 lets the operating system assign a free port; the number is read back and the
        /// socket disposed, releasing the port before the caller uses it.
        /// </summary>
        public static int FindPort(ProtocolType protocolType = ProtocolType.Tcp)
        {
            var localEP = new IPEndPoint(IPAddress.Any, 0);

            using (var socket = new Socket(AddressFamily.InterNetwork,
                                           SocketType.Stream,
                                           protocolType))
            {
                socket.Bind(localEP);

                var endpoint = (IPEndPoint) socket.LocalEndPoint;
                return endpoint.Port;
            }
        }

        public static Uri GetAddress(string path, string uriScheme, ProtocolType protocolType = ProtocolType.Tcp)
        {
            foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                //稼働状態にあって...
                if (ni.OperationalStatus == OperationalStatus.Up &&
                    ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    //ゲートウェイが関連づいているなら...
                    if (ni.GetIPProperties().GatewayAddresses.Count > 0)
                    {
                        var address = ni.GetIPProperties().UnicastAddresses.OrderBy(c => c.Address.ToString().Length).
                            FirstOrDefault();

                        if (address != null)
                        {
                            var uri = new Uri(string.Format("{0}://{1}:{2}/{3}", uriScheme, address.Address,
                                                            FindPort(), path));

                            return uri;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same selection as the URI overload but also accepts Wi-Fi interfaces, and returns only
        /// the chosen address text, or null.
        /// </summary>
        public static string GetAddress()
        {
            foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                //稼働状態にあって...
                if (ni.OperationalStatus == OperationalStatus.Up &&
                    //無線LANかイーサネットか
                    (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                     ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211))
                {
                    //ゲートウェイが関連づいているなら...
                    if (ni.GetIPProperties().GatewayAddresses.Count > 0)
                    {
                        var address = ni.GetIPProperties().UnicastAddresses.OrderBy(c => c.Address.ToString().Length).
                            FirstOrDefault();

                        if (address != null)
                        {
                            return address.Address.ToString();
                        }
                    }
                }
            }
            return null;
        }
    }
}
