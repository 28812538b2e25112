using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sysavik.NetViewer.Plugins.API;
using Sysavik.NetViewer.Plugins.Ext;
using Sysavik.NetViewer.Plugins.ICMP;
using Sysavik.NetViewer.Plugins.TCP;
using Sysavik.NetViewer.Plugins.Web;
using Xunit;

namespace Sysavik.NetViewer.Plugins.Tests
{
    public class ScanTests
    {
        private static ScanResult Scan(Plugin plugin, string address, Options stored = null)
        {
            return Host.Scan(plugin, address, plugin.LoadOptions(stored ?? new Options()));
        }

        [Fact]
        public void PingLoopback()
        {
            var result = Scan(new PingPlugin(), "127.0.0.1");
            Assert.Equal(ResultState.Active, result.State);
            Assert.StartsWith("Reply from 127.0.0.1", result.Details);
        }

        [Fact]
        public void MultiPingLoopback()
        {
            var result = Scan(new MultiPingPlugin(), "127.0.0.1", new Options { { "RequestCount", "2" }, { "RequestDelay", "0" } });
            Assert.Equal(ResultState.Active, result.State);
            Assert.Equal(2, result.Details.Split('\n').Length - 1);
        }

        [Fact]
        public void EmptyAddress()
        {
            Assert.Equal(Scanner.EmptyAddressError, Scan(new PingPlugin(), "").ErrorCode);
            Assert.Equal(Scanner.EmptyAddressError, Scan(new MultiPingPlugin(), "").ErrorCode);
        }

        [Fact]
        public void TcpConnectToListener()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                var fromOptions = Scan(new TcpConnectPlugin(), "127.0.0.1", new Options { { "Port", port.ToString() } });
                Assert.Equal(ResultState.Active, fromOptions.State);
                Assert.Contains("127.0.0.1:" + port, fromOptions.Details);

                var fromAddress = Scan(new TcpConnectPlugin(), "127.0.0.1:" + port);
                Assert.Equal(ResultState.Active, fromAddress.State);
            }
            finally
            {
                listener.Stop();
            }
            // The port is closed now.
            Assert.Equal(12061, Scan(new TcpConnectPlugin(), "127.0.0.1:" + port).ErrorCode);
        }

        private static ScanResult ScanWeb(Plugin plugin, int delayMs, Options stored)
        {
            var listener = new HttpListener();
            int port;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            var server = new Thread(() =>
            {
                HttpListenerContext context = listener.GetContext();
                Thread.Sleep(delayMs);
                context.Response.Close();
            });
            server.Start();
            try
            {
                return Scan(plugin, url, stored);
            }
            finally
            {
                server.Join(5000);
                listener.Close();
            }
        }

        [Theory]
        [InlineData("URI")]
        [InlineData("WebRequest")]
        public void WebScannersAnswerAndWarn(string name)
        {
            Plugin plugin = name == "URI" ? (Plugin)new UriPlugin() : new WebRequestPlugin();
            var active = ScanWeb(plugin, 0, new Options());
            Assert.Equal(ResultState.Active, active.State);
            Assert.StartsWith("Connection established in", active.Details);

            var warning = ScanWeb(plugin, 400, new Options { { "Warning", "true" }, { "WarningResponseTime", "100" } });
            Assert.Equal(ResultState.Warning, warning.State);
            Assert.True(warning.Value > 100);

            Assert.Equal(Scanner.UnknownUriSchemeError, Scan(plugin, "gopher://127.0.0.1/").ErrorCode);
        }

        private static Options Shell(string command)
        {
            return new Options { { "File", "/bin/sh" }, { "Arguments", "-c \"" + command + "\"" } };
        }

        [Fact]
        public void ExternalCommandValue()
        {
            var stored = Shell("echo load: 3, value=42 units");
            stored["ExtractValue"] = "true";
            stored["ValuePrefix"] = "value=";
            var result = Scan(new ExternalPlugin(), "127.0.0.1", stored);
            Assert.Equal(ResultState.Active, result.State);
            Assert.Equal(42, result.Value);

            stored["ValuePrefix"] = "missing=";
            Assert.Equal(50002, Scan(new ExternalPlugin(), "127.0.0.1", stored).ErrorCode);

            // More output than a pipe holds comes before the value.
            stored["Arguments"] = "-c \"yes | head -c 100000; echo value=7\"";
            stored["ValuePrefix"] = "value=";
            Assert.Equal(7, Scan(new ExternalPlugin(), "127.0.0.1", stored).Value);
        }

        [Fact]
        public void ExternalExitCodeRange()
        {
            var stored = Shell("exit 3");
            stored["InactiveByExitCode"] = "true";
            stored["InactiveMinExitCode"] = "1";
            stored["InactiveMaxExitCode"] = "5";
            var result = Scan(new ExternalPlugin(), "127.0.0.1", stored);
            Assert.Equal(50001, result.ErrorCode);
            Assert.Contains("exit code: 3", result.Details);
        }
    }
}
