using System.Net;

namespace Sysavik.NetViewer.Plugins.UDP
{
    /// <summary>
    /// Called once with the reply datagram, or with the socket error that ended the wait; port is
    /// the port the reply came from.
    /// </summary>
    public delegate void UdpResponseCallback(byte[] data, int length, int port, System.Exception error);

    /// <summary>
    /// Sends single datagrams; each Send gets its own socket, held by the returned packet.
    /// </summary>
    public class UdpTransfer
    {
        private readonly int localPort;

        public UdpTransfer(int localPort)
        {
            this.localPort = localPort;
        }

        public UdpPacket Send(byte[] data, IPAddress address, int port, bool waitForResponse, UdpResponseCallback callback)
        {
            UdpPacket packet = new UdpPacket(new IPEndPoint(address, port), callback);
            packet.Send(data, localPort, waitForResponse);
            return packet;
        }
    }
}
