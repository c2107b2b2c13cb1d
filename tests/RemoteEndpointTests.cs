/*
 * Tests how RemoteEndpoint turns an address string into a WCF binding, keeps the address and
 * binding through XML serialization, and compares instances by their URI.
 */
using System.IO;
using System.ServiceModel;
using System.Xml.Serialization;
using BELROREN.WCF.Communication;
using Xunit;

namespace BELROREN.Tests
{
    public class RemoteEndpointTests
    {
        [Fact]
        public void TheAddressSchemeChoosesTheBinding()
        {
            var http = new RemoteEndpoint("http://127.0.0.1:47004/CrawlerSystem");
            var tcp = new RemoteEndpoint("net.tcp://127.0.0.1:47001/Control");
            // A scheme that is neither http nor net.tcp still gets a NetTcpBinding, as the last
            // assert shows.
            var other = new RemoteEndpoint("soap.udp://127.0.0.1:47002/");

            var ws = Assert.IsType<WSHttpBinding>(http.Binding);
            Assert.Equal(SecurityMode.None, ws.Security.Mode);
            // 2147483647 is int.MaxValue.
            Assert.Equal(2147483647, ws.MaxReceivedMessageSize);
            Assert.Equal(SecurityMode.None, Assert.IsType<NetTcpBinding>(tcp.Binding).Security.Mode);
            Assert.IsType<NetTcpBinding>(other.Binding);
        }

        [Fact]
        public void XmlRoundTripKeepsAddressAndTcpBinding()
        {
            var serializer = new XmlSerializer(typeof(RemoteEndpoint));
            var writer = new StringWriter();
            serializer.Serialize(writer, new RemoteEndpoint("net.tcp://127.0.0.1:47001/Control"));

            var read = (RemoteEndpoint)serializer.Deserialize(new StringReader(writer.ToString()));

            // Only the address text is compared; the read copy must also come back with a
            // NetTcpBinding for its net.tcp scheme.
            Assert.Equal("net.tcp://127.0.0.1:47001/Control", read.ToString());
            Assert.IsType<NetTcpBinding>(read.Binding);
        }

        [Fact]
        public void EndpointsAreEqualByUri()
        {
            var a = new RemoteEndpoint("http://127.0.0.1:47004/CrawlerSystem");
            var b = new RemoteEndpoint("http://127.0.0.1:47004/CrawlerSystem");
            var c = new RemoteEndpoint("http://127.0.0.1:47005/CrawlerSystem");

            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.False(a.Equals(c));
            // Equality also holds against a bare Uri equal to the endpoint's address, so Equals
            // accepts a Uri as well as another RemoteEndpoint.
            Assert.True(a.Equals((object)b.Address.Uri));
        }
    }
}
