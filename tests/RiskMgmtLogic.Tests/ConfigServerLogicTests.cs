/*
 * Tests ConfigServerLogic against a TcpListener bound to port 0, which lets the OS pick a free
 * loopback port. One test sends a record, checks that it arrives byte for byte, then closes the
 * server side so OnDisconnect fires. The other test releases the port before connecting, so the
 * connection is refused and OnCriticalError fires.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RiskMgmtLogic;
using Xunit;

namespace RiskMgmtLogic.Tests
{
    public class ConfigServerLogicTests
    {
        [Fact]
        public void SendsToTheServerAndNoticesWhenItCloses()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;

            ConfigServerLogic link = new ConfigServerLogic("127.0.0.1", port);
            ManualResetEvent disconnected = new ManualResetEvent(false);
            string disconnectedKey = null;
            link.OnDisconnect += delegate(string key) { disconnectedKey = key; disconnected.Set(); };
            link.Start();

            using (System.Net.Sockets.TcpClient server = listener.AcceptTcpClient())
            {
                // Gives the link time to finish connecting before Send.
                Thread.Sleep(200);
                link.Send("T1|%U|T1|Risk|0|CMP-MPNL<-500:TradingLevel:1@");
                byte[] buffer = new byte[256];
                server.ReceiveTimeout = 5000;
                int read = server.GetStream().Read(buffer, 0, buffer.Length);
                Assert.Equal("T1|%U|T1|Risk|0|CMP-MPNL<-500:TradingLevel:1@", Encoding.ASCII.GetString(buffer, 0, read));
            }
            listener.Stop();

            // Closing the accepted client and the listener lets the link see the connection end.
            // The event carries the link's SocketKey.
            Assert.True(disconnected.WaitOne(5000));
            Assert.Equal(link.SocketKey, disconnectedKey);
            // The first Stop on the disconnected link returns true, and a second Stop returns
            // false.
            Assert.True(link.Stop(false));
            Assert.False(link.Stop(true));
        }

        [Fact]
        public void RefusedConnectionIsACriticalErrorAndIsNotRetried()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping at once frees the port, so nothing is listening when the link connects.
            listener.Stop();

            ConfigServerLogic link = new ConfigServerLogic("127.0.0.1", port);
            ManualResetEvent failed = new ManualResetEvent(false);
            link.OnCriticalError += delegate(string key, string message) { failed.Set(); };
            link.Start();

            Assert.True(failed.WaitOne(5000));
            // After the refused connect, Stop returns false: no retry left the link running.
            Assert.False(link.Stop(false));
        }
    }
}
