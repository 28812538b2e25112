/*
 * Registers the WMI scanner type: it names the plugin, builds WmiOptions from stored settings,
 * creates a WmiScanner for each scan and supplies three editor pages in a fixed order.
 */
using System.Collections.Generic;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public class WmiPlugin : Plugin
    {
        public override string Name
        {
            get { return "WMI"; }
        }

        public override ScannerOptions LoadOptions(IOptionsLoader loader)
        {
            return new WmiOptions(loader);
        }

        public override Scanner CreateScanner(string address, Account account, ScannerOptions options, ScanCompletedCallback callback, object userObject)
        {
            // The cast expects options produced by LoadOptions; any other ScannerOptions type
            // throws InvalidCastException.
            return new WmiScanner(address, account, (WmiOptions) options, callback, userObject);
        }

        public override IEnumerable<IPluginEditor> GetEditors()
        {
            yield return new WmiPluginEditor();
            yield return new MeasureUnitPluginEditor();
            yield return new GeneralPluginEditor();
        }
    }
}
