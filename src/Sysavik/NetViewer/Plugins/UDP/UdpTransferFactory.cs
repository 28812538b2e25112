namespace Sysavik.NetViewer.Plugins.UDP
{
    /// <summary>
    /// Hands out the transfer that sends datagrams from a local port.
    /// </summary>
    public static class UdpTransferFactory
    {
        /// <summary>
        /// localPort 0 lets each packet take any free port, so many scanners can run at once.
        /// </summary>
        public static UdpTransfer GetTransfer(int localPort)
        {
            return new UdpTransfer(localPort);
        }
    }
}
