using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DRARITEC.NetLog;
using Xunit;

namespace Game.Tests.Generic
{
    public class SocketClientTests : EngineTest
    {
        [Fact]
        public void WritesAndReadsBackThroughAnEchoServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var echo = Task.Run(() =>
            {
                using (var peer = listener.AcceptTcpClient())
                    peer.GetStream().CopyTo(peer.GetStream());
            });
            try
            {
                using (var client = new SocketClient("127.0.0.1", port))
                {
                    Assert.True(client.Connect());
                    client.WriteInt32(-42);
                    client.WriteString("log line");
                    client.WriteByte(7);
                    client.Flush();
                    Assert.Equal(-42, client.ReadInt32());
                    Assert.Equal("log line", client.ReadString());
                    Assert.Equal(7, client.ReadByte());
                }
                Assert.True(echo.Wait(5000));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ConnectToAClosedPortThrows()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var client = new SocketClient("127.0.0.1", port))
                Assert.Throws<SocketException>(() => client.Connect());
        }
    }
}
