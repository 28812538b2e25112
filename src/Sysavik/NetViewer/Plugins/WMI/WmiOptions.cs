/*
 * Holds the WMI scanner settings, reading each one from the loader with a default and writing back
 * only the values that differ from those defaults. The defaults are namespace root\WMI, an empty
 * query, both range checks off and every bound 0. Save always writes Namespace and skips every
 * other key whose value equals its default, so loading the saved result gives back the same
 * settings. WmiBrowser is not loaded or saved here.
 */
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public class WmiOptions : ScannerOptions
    {
        public string Namespace { get; set; }
        public string Query { get; set; }
        public bool InactiveByValue { get; set; }
        public long InactiveMinValue { get; set; }
        public long InactiveMaxValue { get; set; }
        public bool WarningByValue { get; set; }
        public long WarningMinValue { get; set; }
        public long WarningMaxValue { get; set; }
        /// <summary>
        /// This is not part of the stored settings; the editor takes it in Init to open the WMI
        /// browser.
        /// </summary>
        public IWmiBrowser WmiBrowser { get; set; }

        public WmiOptions(IOptionsLoader loader)
            : base(loader)
        {
            Namespace = loader.GetStringDef("Namespace", @"root\WMI");
            Query = loader.GetStringDef("Query", "");
            InactiveByValue = loader.GetBoolDef("InactiveByValue", false);
            InactiveMinValue = loader.GetLongDef("InactiveMinValue", 0);
            InactiveMaxValue = loader.GetLongDef("InactiveMaxValue", 0);
            WarningByValue = loader.GetBoolDef("WarningByValue", false);
            WarningMinValue = loader.GetLongDef("WarningMinValue", 0);
            WarningMaxValue = loader.GetLongDef("WarningMaxValue", 0);
        }

        /// <summary>
        /// Calls the base first, so the shared scanner settings are written as well. An empty
        /// query, unchecked boxes or bounds of 0 leave no key, and the constructor's defaults
        /// restore them on load.
        /// </summary>
        public override void Save(IOptionsWriter writer)
        {
            base.Save(writer);

            writer.SetString("Namespace", Namespace);

            if (!string.IsNullOrEmpty(Query))
            {
                writer.SetString("Query", Query);
            }
            if (InactiveByValue)
            {
                writer.SetBool("InactiveByValue", InactiveByValue);
            }
            if (InactiveMinValue != 0)
            {
                writer.SetLong("InactiveMinValue", InactiveMinValue);
            }
            if (InactiveMaxValue != 0)
            {
                writer.SetLong("InactiveMaxValue", InactiveMaxValue);
            }
            if (WarningByValue)
            {
                writer.SetBool("WarningByValue", WarningByValue);
            }
            if (WarningMinValue != 0)
            {
                writer.SetLong("WarningMinValue", WarningMinValue);
            }
            if (WarningMaxValue != 0)
            {
                writer.SetLong("WarningMaxValue", WarningMaxValue);
            }
        }
    }
}
