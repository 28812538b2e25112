using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Sysavik.NetViewer.Plugins.API;
using Sysavik.NetViewer.Plugins.Ext;
using Sysavik.NetViewer.Plugins.ICMP;
using Sysavik.NetViewer.Plugins.SNMP;
using Sysavik.NetViewer.Plugins.TCP;
using Sysavik.NetViewer.Plugins.Web;
using Sysavik.NetViewer.Plugins.WMI;
using Xunit;

namespace Sysavik.NetViewer.Plugins.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// For each plug-in, stored options with no default values, all of them shown by its
        /// editors: Save of what was loaded writes exactly these again.
        /// </summary>
        public static IEnumerable<object[]> Stored()
        {
            const string general = "Timeout=7;CheckCount=5;CheckDelay=100;";
            yield return new object[] { new PingPlugin(), general + "Warning=True;WarningResponseTime=300" };
            yield return new object[] { new MultiPingPlugin(), "Timeout=7;CheckCount=0;Warning=True;WarningResponseTime=300;RequestCount=4;RequestDelay=10" };
            yield return new object[] { new TcpConnectPlugin(), general + "Warning=True;WarningResponseTime=300;Port=8080" };
            yield return new object[] { new UriPlugin(), general + "Warning=True;WarningResponseTime=300" };
            yield return new object[] { new WebRequestPlugin(), general + "Warning=True;WarningResponseTime=300" };
            yield return new object[] { new SnmpPlugin(), general + "Unit=TenMSec;OID=1.3.6.1.2.1.1.3.0;Version=3;UserName=user;AuthenticationMethod=SHA1;PrivacyProtocol=AES256;" +
                "InactiveByValue=True;InactiveMinValue=-1;InactiveMaxValue=2;WarningByValue=True;WarningMinValue=3;WarningMaxValue=4;SnmpAuthPassword=secret1;SnmpPrivacyPassword=secret2" };
            yield return new object[] { new WmiPlugin(), general + "Unit=Celsius;Namespace=root\\CIMv2;Query=SELECT Size FROM Win32_LogicalDisk;" +
                "InactiveByValue=True;InactiveMinValue=1;InactiveMaxValue=2;WarningByValue=True;WarningMinValue=3;WarningMaxValue=4" };
            yield return new object[] { new DriveFreeSpacePlugin(), general + "Drives=c: d:;InactiveByValue=True;InactiveValue=100;WarningByValue=True;WarningValue=500" };
            yield return new object[] { new TemperaturePlugin(), general + "Unit=Fahrenheit;InactiveByValue=True;InactiveValue=90;WarningByValue=True;WarningValue=70" };
            yield return new object[] { new ExternalPlugin(), general + "File=/bin/sh;Arguments=-c 'exit 1';InactiveByExitCode=True;InactiveMinExitCode=1;InactiveMaxExitCode=2;" +
                "ExtractValue=True;ValuePrefix=v=;Encoding=us-ascii;WarningByValue=True;WarningMinValue=5;WarningMaxValue=6" };
        }

        private static Options Parse(string text)
        {
            var options = new Options();
            foreach (string pair in text.Split(';'))
            {
                int ix = pair.IndexOf('=');
                options.Add(pair.Substring(0, ix), pair.Substring(ix + 1));
            }
            return options;
        }

        private static Options Save(ScannerOptions options)
        {
            var written = new Options();
            options.Save(written);
            return written;
        }

        [Theory]
        [MemberData(nameof(Stored))]
        public void SaveWritesWhatWasLoaded(Plugin plugin, string stored)
        {
            Assert.Equal(Parse(stored).OrderBy(p => p.Key), Save(plugin.LoadOptions(Parse(stored))).OrderBy(p => p.Key));
        }

        [Theory]
        [MemberData(nameof(Stored))]
        public void EditorsKeepTheValues(Plugin plugin, string stored)
        {
            foreach (bool wizard in new[] { false, true })
            {
                ScannerOptions loaded = plugin.LoadOptions(Parse(stored));
                loaded.IsWizard = wizard;
                ScannerOptions edited = plugin.LoadOptions(new Options());
                List<IPluginEditor> editors = plugin.GetEditors().ToList();
                foreach (IPluginEditor editor in editors)
                {
                    editor.Init(loaded);
                }
                foreach (IPluginEditor editor in editors)
                {
                    editor.Apply(edited);
                    ((IDisposable)editor).Dispose();
                }
                Assert.Equal(Parse(stored).OrderBy(p => p.Key), Save(edited).OrderBy(p => p.Key));
            }
        }

        [Fact]
        public void SnmpEditorStoresEachVersion()
        {
            foreach (string version in new[] { "0", "1" })
            {
                var editor = new SnmpPluginEditor();
                editor.Init(new SnmpPlugin().LoadOptions(new Options { { "OID", "1.3.6.1.2.1.1.3.0" }, { "Version", version } }));
                var edited = (SnmpOptions)new SnmpPlugin().LoadOptions(new Options());
                editor.Apply(edited);
                Assert.Equal(version, ((int)edited.Version).ToString());
            }
        }

        private class TimeTicksBrowser : IMibBrowser
        {
            public bool GetOidInfo(Form ownerForm, OidInfo oidInfo)
            {
                oidInfo.OID = "1.3.6.1.2.1.1.3.0";
                oidInfo.Syntax = "TimeTicks";
                return true;
            }
        }

        [Fact]
        public void SnmpEditorTakesTicksFromTheMibBrowser()
        {
            var plugin = new SnmpPlugin();
            var options = (SnmpOptions)plugin.LoadOptions(new Options());
            options.MibBrowser = new TimeTicksBrowser();
            List<IPluginEditor> editors = plugin.GetEditors().ToList();
            var panel = new Panel();
            foreach (IPluginEditor editor in editors)
            {
                panel.Controls.Add((Control)editor);
            }
            foreach (IPluginEditor editor in editors)
            {
                editor.Init(options);
            }
            typeof(SnmpPluginEditor).GetMethod("buttonMibBrowser_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(editors[0], new object[] { null, EventArgs.Empty });
            var edited = (SnmpOptions)plugin.LoadOptions(new Options());
            foreach (IPluginEditor editor in editors)
            {
                editor.Apply(edited);
            }
            Assert.Equal("1.3.6.1.2.1.1.3.0", edited.OidList[0]);
            Assert.Equal(MeasureUnit.TenMSec, edited.MeasureUnit);
            panel.Dispose();
        }
    }

    public class ApiTests
    {
        private static Scanner Create(Plugin plugin, string address)
        {
            return plugin.CreateScanner(address, Account.Empty, plugin.LoadOptions(new Options { { "Port", "139" } }), (s, r, u) => { }, null);
        }

        [Theory]
        [InlineData("http://server:8080/path", "server")]
        [InlineData(@"\\server\share", "server")]
        [InlineData("//server/share", "server")]
        [InlineData(@"\\", "")]
        [InlineData("http://", "")]
        [InlineData("server:161", "server")]
        [InlineData("server", "server")]
        public void HostOfAddress(string address, string host)
        {
            Assert.Equal(host, Create(new PingPlugin(), address).Host);
        }

        [Theory]
        [InlineData("server:8080/path", 8080)]
        [InlineData("server:", 139)]
        [InlineData("server:http", 139)]
        [InlineData("server", 139)]
        public void PortOfAddress(string address, int port)
        {
            Assert.Equal(port, ((SocketScanner)Create(new TcpConnectPlugin(), address)).Port);
        }

        [Fact]
        public void ErrorCodeMappings()
        {
            Assert.Equal(Scanner.TimeoutError, Scanner.GetSocketErrorCode(SocketError.TimedOut));
            Assert.Equal(Scanner.UnknownError, Scanner.GetSocketErrorCode(SocketError.Success));
            Assert.Equal(12995, Scanner.GetSocketErrorCode(SocketError.OperationAborted));
            Assert.Equal(12061, Scanner.GetSocketErrorCode(SocketError.ConnectionRefused));
            Assert.Equal(Scanner.TimeoutError, Scanner.GetIPStatusErrorCode(IPStatus.TimedOut));
            Assert.Equal(11003, Scanner.GetIPStatusErrorCode(IPStatus.DestinationHostUnreachable));
            Assert.Equal(Scanner.TimeoutError, Scanner.GetWebExceptionStatusErrorCode(WebExceptionStatus.Timeout));
            Assert.Equal(10002, Scanner.GetWebExceptionStatusErrorCode(WebExceptionStatus.ConnectFailure));
        }

        [Fact]
        public void ErrorWithInnerExceptions()
        {
            var result = ScanResult.Error(50004, new Exception("outer", new Exception("middle", new Exception("inner"))));
            Assert.Equal(ResultState.Inactive, result.State);
            Assert.Equal(50004, result.ErrorCode);
            Assert.Equal(0, result.Value);
            Assert.Equal("outer\n Cause: middle\n Cause: inner", result.Details);
        }
    }
}
