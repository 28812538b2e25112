/*
 * Adds a response-time warning to the shared scanner options. It reads the setting from the loader
 * with defaults of off and 2000 ms, and saves it back under the same keys.
 */
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.ICMP
{
	public class PingOptions : ScannerOptions
	{
		public PingOptions(IOptionsLoader loader) : base(loader)
		{
			AllowWarning = loader.GetBoolDef("Warning", false);
			WarningResponseTimeMs = loader.GetIntDef("WarningResponseTime", 2000);
		}

		public bool AllowWarning { get; set; }
		public int WarningResponseTimeMs { get; set; }

		public override void Save(IOptionsWriter writer)
		{
			// Base options are written first, then the two ping keys the constructor reads.
			base.Save(writer);
			writer.SetBool("Warning", AllowWarning);
			writer.SetInt("WarningResponseTime", WarningResponseTimeMs);
		}
	}
}
