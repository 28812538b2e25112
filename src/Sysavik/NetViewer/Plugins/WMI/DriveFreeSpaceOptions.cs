/*
 * Holds the drive list and the inactive and warning thresholds for the free-space scanner, reads
 * them from an options loader in the constructor, and writes them back in Save. Save writes a key
 * only when its value differs from the default the constructor reads, so a save followed by a load
 * restores the same values.
 */
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public class DriveFreeSpaceOptions : ScannerOptions
    {
        public bool InactiveByValue { get; set; }
        public long InactiveValue { get; set; }

        public bool WarningByValue { get; set; }
        public long WarningValue { get; set; }

        public string Drives = "";

        public DriveFreeSpaceOptions(IOptionsLoader loader)
            : base(loader)
        {
            Drives = loader.GetStringDef("Drives", "");
            InactiveByValue = loader.GetBoolDef("InactiveByValue", false);
            InactiveValue = loader.GetLongDef("InactiveValue", 0);
            WarningByValue = loader.GetBoolDef("WarningByValue", false);
            WarningValue = loader.GetLongDef("WarningValue", 0);
        }

        public override void Save(IOptionsWriter writer)
        {
            base.Save(writer);
            // An empty drive list is not written; on load the missing key falls back to "", which
            // the scanner turns into a query over all local fixed volumes.
            if (string.IsNullOrEmpty(Drives) == false)
            {
                writer.SetString("Drives", Drives);
            }
            if (InactiveByValue)
            {
                writer.SetBool("InactiveByValue", InactiveByValue);
            }
            if (InactiveValue != 0)
            {
                writer.SetLong("InactiveValue", InactiveValue);
            }
            if (WarningByValue)
            {
                writer.SetBool("WarningByValue", WarningByValue);
            }
            if (WarningValue != 0)
            {
                writer.SetLong("WarningValue", WarningValue);
            }
        }

        public override MeasureUnit DefaultUnit
        {
            get { return MeasureUnit.MBytes; }
        }
    }
}
