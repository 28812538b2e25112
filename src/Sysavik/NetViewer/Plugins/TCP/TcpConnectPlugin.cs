/*
 * Registers a TCP connect check as a plugin named TcpConnect. It loads socket options through the
 * given loader, builds a TcpConnectScanner from them and offers one socket editor.
 */
using Sysavik.NetViewer.Plugins.API;
using System.Collections.Generic;

namespace Sysavik.NetViewer.Plugins.TCP
{
    public class TcpConnectPlugin : Plugin
    {
        public override string Name
        {
            get { return "TcpConnect"; }
        }

        public override ScannerOptions LoadOptions(IOptionsLoader loader)
        {
            return new SocketOptions(loader);
        }

        public override Scanner CreateScanner(string address, Account account, ScannerOptions options, ScanCompletedCallback callback, object userObject)
        {
            // The account is not used. The cast requires options to be SocketOptions, such as
            // those from LoadOptions, or it throws InvalidCastException.
            return new TcpConnectScanner(address, (SocketOptions) options, callback, userObject);
        }

        public override IEnumerable<IPluginEditor> GetEditors()
        {
            yield return new SocketPluginEditor();
        }
    }
}
