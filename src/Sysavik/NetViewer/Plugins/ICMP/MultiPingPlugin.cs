/*
 * Registers the MultiPing scanner under the name MultiPing. It builds options from a loader,
 * creates one scanner per address and offers a single settings editor.
 */
using System.Collections.Generic;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.ICMP
{
    public class MultiPingPlugin : Plugin
    {
        public override string Name
        {
            get { return "MultiPing"; }
        }

        public override ScannerOptions LoadOptions(IOptionsLoader loader)
        {
            return new MultiPingOptions(loader);
        }

        /// <summary>
        /// The options must be the MultiPingOptions returned by LoadOptions; any other type makes
        /// the cast throw InvalidCastException.
        /// </summary>
        public override Scanner CreateScanner(string address, Account account, ScannerOptions options, ScanCompletedCallback callback, object userObject)
        {
            return new MultiPingScanner(address, (MultiPingOptions)options, callback, userObject);
        }

        public override IEnumerable<IPluginEditor> GetEditors()
        {
            yield return new MultiPingPluginEditor();
        }
    }
}
