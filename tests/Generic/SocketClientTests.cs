/*
 * Checks SocketClient against a real loopback TCP server. A listener bound to port 0 gets a free
 * port from the OS, and a thread echoes everything it receives. The client writes an int, a string
 * and a byte, flushes, and must read the same values back in order. The second test stops the
 * listener first, so Connect fails with a SocketException.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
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
            // Connect gives the connection one second; the process's first async connect sets up the
            // socket engine first, so that is done here without a limit.
            using (var warm = new TcpClient())
            {
                warm.ConnectAsync(IPAddress.Loopback, port).Wait();
                listener.AcceptTcpClient().Dispose();
            }
            // The echo copies the stream onto itself until the client closes, so the thread ends
            // only after the client is disposed.
            var echo = new Thread(() =>
            {
                using (var peer = listener.AcceptTcpClient())
                    peer.GetStream().CopyTo(peer.GetStream());
            });
            echo.Start();
            try
            {
                using (var client = new SocketClient("127.0.0.1", port))
                {
                    Assert.True(client.Connect());
                    client.WriteInt32(-42);
                    client.WriteString("log line");
                    client.WriteByte(7);
                    // The reads follow Flush and expect the echoed values in write order.
                    client.Flush();
                    Assert.Equal(-42, client.ReadInt32());
                    Assert.Equal("log line", client.ReadString());
                    Assert.Equal(7, client.ReadByte());
                }
                // Joining with a timeout checks that the echo thread finished after the client
                // closed its connection.
                Assert.True(echo.Join(5000));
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
            // The port is stopped right after it is picked, so nothing listens on it when Connect
            // runs.
            listener.Stop();
            using (var client = new SocketClient("127.0.0.1", port))
                Assert.Throws<SocketException>(() => client.Connect());
        }
    }
}
