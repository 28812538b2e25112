/*
 * Checks that a UDP send reaches a loopback socket and that the reply comes back through the send
 * callback with its data, length and source port. A second test checks that cancelling the
 * returned packet after the request arrives keeps the callback from ever running.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sysavik.NetViewer.Plugins.UDP;
using Xunit;

namespace Sysavik.NetViewer.Plugins.Tests
{
    public class UdpTests
    {
        [Fact]
        public void ReplyReachesCallback()
        {
            // Binding to port 0 lets the OS choose a free port, which the next line reads back.
            using (var echo = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)echo.Client.LocalEndPoint).Port;
                byte[] received = null;
                int receivedLength = 0, receivedPort = 0;
                Exception receivedError = null;
                // The callback may run on another thread, so it signals this event and the test
                // waits on it.
                var done = new ManualResetEventSlim();

                UdpPacket packet = UdpTransferFactory.GetTransfer(0).Send(new byte[] { 1, 2, 3 }, IPAddress.Loopback, port, true,
                    (data, length, fromPort, error) =>
                    {
                        received = data;
                        receivedLength = length;
                        receivedPort = fromPort;
                        receivedError = error;
                        done.Set();
                    });

                IPEndPoint client = null;
                // Blocks until the request arrives and fills client with the sender's endpoint, so
                // the reply goes back to the transfer's own socket.
                byte[] request = echo.Receive(ref client);
                echo.Send(new byte[] { 9, 8, 7, 6 }, 4, client);

                // The 5000 ms bound makes a lost reply fail the test instead of hanging it.
                Assert.True(done.Wait(5000));
                Assert.Null(receivedError);
                Assert.Equal(new byte[] { 1, 2, 3 }, request);
                Assert.Equal(4, receivedLength);
                // Compares only the first receivedLength bytes, so a receive buffer larger than
                // the reply still passes.
                Assert.Equal(new byte[] { 9, 8, 7, 6 }, new ArraySegment<byte>(received, 0, receivedLength));
                Assert.Equal(port, receivedPort);
            }
        }

        [Fact]
        public void CancelledPacketCallsNothing()
        {
            using (var echo = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)echo.Client.LocalEndPoint).Port;
                // Incremented with Interlocked because a late callback would run on another
                // thread.
                int calls = 0;
                UdpPacket packet = UdpTransferFactory.GetTransfer(0).Send(new byte[] { 1 }, IPAddress.Loopback, port, true,
                    (data, length, fromPort, error) => Interlocked.Increment(ref calls));

                IPEndPoint client = null;
                echo.Receive(ref client);
                // Cancels after the request has arrived but before the reply is sent, so the reply
                // reaches an already cancelled packet.
                packet.Cancel();
                echo.Send(new byte[] { 2 }, 1, client);

                // The absence of a callback cannot be awaited, so the test gives a late one 300 ms
                // to show up.
                Thread.Sleep(300);
                Assert.Equal(0, calls);
            }
        }
    }
}
