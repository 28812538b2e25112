/*
 * Registers the temperature scanner as a plugin named "Temperature": it builds TemperatureOptions
 * from a loader, creates one TemperatureScanner per address with those options, and supplies the
 * editors for them.
 */
using System.Collections.Generic;

using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public class TemperaturePlugin : Plugin
    {
        public override string Name
        {
            get { return "Temperature"; }
        }

        public override ScannerOptions LoadOptions(IOptionsLoader loader)
        {
            return new TemperatureOptions(loader);
        }

        public override Scanner CreateScanner(string address,
            Account account,
            ScannerOptions options,
            ScanCompletedCallback callback,
            object userObject)
        {
            // The cast throws InvalidCastException unless options is a TemperatureOptions, as
            // LoadOptions returns.
            return new TemperatureScanner(address, account, (TemperatureOptions)options, callback, userObject);
        }

        public override IEnumerable<IPluginEditor> GetEditors()
        {
            yield return new TemperaturePluginEditor();
            yield return new GeneralPluginEditor();
        }
    }
}
