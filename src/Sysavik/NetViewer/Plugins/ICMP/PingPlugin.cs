/*
 * Plugs ping into the scanner host: it names the plugin, builds PingOptions from stored settings,
 * creates one PingScanner per address and supplies the general and ping-specific editors.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.ICMP
{
	public class PingPlugin : Plugin
	{
		public override string Name
		{
			get { return "Ping"; }
		}

		public override ScannerOptions LoadOptions(IOptionsLoader loader)
		{
			return new PingOptions(loader);
		}

		public override Scanner CreateScanner(string address, Account account, ScannerOptions options, ScanCompletedCallback callback, object userObject)
		{
			// The account is not passed on, and the cast throws if the options did not come from
			// LoadOptions.
			return new PingScanner(address, (PingOptions)options, callback, userObject);
		}

		public override IEnumerable<IPluginEditor> GetEditors()
		{
			yield return new GeneralPluginEditor();
			yield return new PingPluginEditor();
		}
	}
}
