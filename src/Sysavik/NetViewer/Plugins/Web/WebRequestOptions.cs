/*
 * Holds the web scanner's settings: the base options plus whether slow replies count as warnings
 * and the warning threshold in milliseconds, read from the loader with defaults (off, 2000) and
 * written back under the same keys.
 */
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.Web
{
    public class WebRequestOptions : ScannerOptions
    {
        public WebRequestOptions(IOptionsLoader loader)
            : base(loader)
        {
            AllowWarning = loader.GetBoolDef("Warning", false);
            WarningResponseTimeMs = loader.GetIntDef("WarningResponseTime", 2000);
        }

        public bool AllowWarning
        {
            get;
            set;
        }

        public int WarningResponseTimeMs
        {
            get;
            set;
        }

        public override void Save(IOptionsWriter writer)
        {
            base.Save(writer);

            writer.SetBool("Warning", AllowWarning);
            writer.SetInt("WarningResponseTime", WarningResponseTimeMs);
        }
    }
}
