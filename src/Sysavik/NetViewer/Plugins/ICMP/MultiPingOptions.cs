/*
 * Holds the MultiPing settings: whether slow averages raise a warning, the warning threshold in
 * milliseconds, the request count and the pause between requests. They are read from a loader with
 * defaults and written back under the same keys.
 */
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.ICMP
{
    public class MultiPingOptions : ScannerOptions
    {
        public bool AllowWarning { get; set; }

        public int WarningResponseTimeMs { get; set; }

        public int RequestCount { get; set; }

        public int RequestDelayMs { get; set; }


        public MultiPingOptions(IOptionsLoader loader)
            : base(loader)
        {
            this.CheckCount = 0;
            // When a key is absent the defaults are no warning, a 2000 ms threshold, 3 requests
            // and a 500 ms delay. The scanner clamps the count and delay later.
            this.AllowWarning = loader.GetBoolDef("Warning", false);
            this.WarningResponseTimeMs = loader.GetIntDef("WarningResponseTime", 2000);
            this.RequestCount = loader.GetIntDef("RequestCount", 3);
            this.RequestDelayMs = loader.GetIntDef("RequestDelay", 500);
        }

        public override void Save(IOptionsWriter writer)
        {
            base.Save(writer);
            writer.SetBool("Warning", this.AllowWarning);
            writer.SetInt("WarningResponseTime", this.WarningResponseTimeMs);
            writer.SetInt("RequestCount", this.RequestCount);
            writer.SetInt("RequestDelay", this.RequestDelayMs);
        }
    }
}
