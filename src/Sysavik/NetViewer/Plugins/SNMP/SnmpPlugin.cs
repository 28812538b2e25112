/*
 * Exposes SNMP as a plugin named "SNMP". It loads options as SnmpOptions and builds SnmpScanner
 * instances from them. It also lists three editors in a fixed order.
 */
using System.Collections.Generic;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.SNMP
{
    public class SnmpPlugin : Plugin
    {
        public override string Name
        {
            get { return "SNMP"; }
        }

        public override ScannerOptions LoadOptions(IOptionsLoader loader)
        {
            return new SnmpOptions(loader);
        }

        public override Scanner CreateScanner(string address, Account account, ScannerOptions options, ScanCompletedCallback callback, object userObject)
        {
            // The options must come from LoadOptions, because any other ScannerOptions type throws
            // InvalidCastException here. The account argument is not passed on.
            return new SnmpScanner(address, (SnmpOptions)options, callback, userObject);
        }

        public override IEnumerable<IPluginEditor> GetEditors()
        {
            yield return new SnmpPluginEditor();
            yield return new MeasureUnitPluginEditor();
            yield return new GeneralPluginEditor();
        }
    }
}
