/*
 * Registers the drive free-space plugin: it builds DriveFreeSpaceOptions from a loader and creates
 * scanners and editors that work on those options.
 */
using System.Collections.Generic;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public class DriveFreeSpacePlugin : Plugin
    {
        public override string Name
        {
            get { return "DriveFreeSpace"; }
        }

        public override ScannerOptions LoadOptions(IOptionsLoader loader)
        {
            return new DriveFreeSpaceOptions(loader);
        }

        public override Scanner CreateScanner(string address, Account account, ScannerOptions options, ScanCompletedCallback callback, object userObject)
        {
            // The cast needs options produced by LoadOptions; any other ScannerOptions type throws
            // InvalidCastException.
            return new DriveFreeSpaceScanner(address, account, (DriveFreeSpaceOptions) options, callback, userObject);
        }

        public override IEnumerable<IPluginEditor> GetEditors()
        {
            // The plugin-specific editor is yielded before the general one.
            yield return new DriveFreeSpacePluginEditor();
            yield return new GeneralPluginEditor();
        }
    }
}
