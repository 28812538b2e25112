/*
 * Holds the temperature plugin's settings: the display unit plus optional inactive and warning
 * thresholds, each with an on/off flag. The constructor reads every setting through the loader and
 * falls back to Celsius, false and 0 when a setting is absent. Save writes the same keys after the
 * base settings, so a saved object reloads to equal values.
 */
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public class TemperatureOptions : ScannerOptions
    {
        public MeasureUnit Unit { get; set; }

        public bool InactiveByValue { get; set; }
        public long InactiveValue { get; set; }

        public bool WarningByValue { get; set; }
        public long WarningValue { get; set; }

        public TemperatureOptions(IOptionsLoader loader)
            : base(loader)
        {
            string unit = loader.GetStringDef("Unit", "");
            // Only the exact text "Fahrenheit" selects Fahrenheit; any other or missing value
            // gives Celsius, which matches the two strings Save writes.
            Unit = unit == "Fahrenheit" ? MeasureUnit.Fahrenheit : MeasureUnit.Celsius;
            InactiveByValue = loader.GetBoolDef("InactiveByValue", false);
            InactiveValue = loader.GetLongDef("InactiveValue", 0);
            WarningByValue = loader.GetBoolDef("WarningByValue", false);
            WarningValue = loader.GetLongDef("WarningValue", 0);
        }

        public override void Save(IOptionsWriter writer)
        {
            base.Save(writer);
            writer.SetString("Unit", Unit == MeasureUnit.Fahrenheit ? "Fahrenheit" : "Celsius");
            writer.SetBool("InactiveByValue", InactiveByValue);
            writer.SetLong("InactiveValue", InactiveValue);
            writer.SetBool("WarningByValue", WarningByValue);
            writer.SetLong("WarningValue", WarningValue);
        }

        public enum MeasureUnit
        {
            Celsius,
            Fahrenheit
        };
    }
}
