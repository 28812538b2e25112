using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Sysavik.NetViewer.Plugins.UDP
{
    /// <summary>
    /// One datagram sent and, when asked, the wait for the first datagram back from the same
    /// address and port. The socket is released when the wait ends or is cancelled.
    /// </summary>
    public class UdpPacket
    {
        private const int BufferSize = 65536;

        private readonly object locker = new object();
        private readonly IPEndPoint remote;
        private readonly byte[] buffer = new byte[BufferSize];
        private UdpResponseCallback callback;
        private Socket socket;

        internal UdpPacket(IPEndPoint remote, UdpResponseCallback callback)
        {
            this.remote = remote;
            this.callback = callback;
        }

        private IPAddress AnyAddress
        {
            get { return remote.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any; }
        }

        internal void Send(byte[] data, int localPort, bool waitForResponse)
        {
            try
            {
                socket = new Socket(remote.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                socket.Bind(new IPEndPoint(AnyAddress, localPort));
                if (waitForResponse)
                {
                    // The receive is posted before the send, so no reply can come before it.
                    BeginReceive();
                }
                socket.SendTo(data, remote);
                if (!waitForResponse)
                {
                    Cancel();
                }
            }
            catch (SocketException ex)
            {
                // Reported from a pool thread, since the caller may still hold its own lock and
                // has not yet stored the packet.
                ThreadPool.QueueUserWorkItem(state => Complete(null, 0, 0, ex));
            }
        }

        private void BeginReceive()
        {
            EndPoint from = new IPEndPoint(AnyAddress, 0);
            socket.BeginReceiveFrom(buffer, 0, buffer.Length, SocketFlags.None, ref from, OnReceive, null);
        }

        private void OnReceive(IAsyncResult ar)
        {
            int length;
            EndPoint from = new IPEndPoint(AnyAddress, 0);
            try
            {
                Socket s = socket;
                if (s == null)
                {
                    return;
                }
                length = s.EndReceiveFrom(ar, ref from);
            }
            catch (ObjectDisposedException)
            {
                // Cancelled: the socket was closed under the pending receive.
                return;
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode == SocketError.MessageSize)
                {
                    // The reply was larger than the buffer; what was received is handed on.
                    Complete(buffer, buffer.Length, remote.Port, ex);
                }
                else
                {
                    Complete(null, 0, 0, ex);
                }
                return;
            }

            IPEndPoint sender = (IPEndPoint)from;
            if (!sender.Address.Equals(remote.Address) || sender.Port != remote.Port)
            {
                // A datagram from anyone else is dropped and the wait goes on.
                try
                {
                    BeginReceive();
                }
                catch (Exception)
                {
                }
                return;
            }

            Complete(buffer, length, sender.Port, null);
        }

        private void Complete(byte[] data, int length, int port, Exception error)
        {
            UdpResponseCallback cb;
            lock (locker)
            {
                cb = callback;
                callback = null;
            }
            Cancel();
            if (cb != null)
            {
                cb(data, length, port, error);
            }
        }

        /// <summary>
        /// Stops the wait: the callback is not called after this, and the socket is closed.
        /// </summary>
        public void Cancel()
        {
            Socket s;
            lock (locker)
            {
                callback = null;
                s = socket;
                socket = null;
            }
            if (s != null)
            {
                s.Close();
            }
        }
    }
}
