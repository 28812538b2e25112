/*
 * Registers the web check under the name "WebRequest". It builds its options as WebRequestOptions,
 * creates a WebRequestScanner for each address, and offers the general editor followed by the web
 * editor.
 */
using System.Collections.Generic;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.Web
{
    public class WebRequestPlugin : Plugin
    {
        public override string Name
        {
            get { return "WebRequest"; }
        }

        public override ScannerOptions LoadOptions(IOptionsLoader loader)
        {
            return new WebRequestOptions(loader);
        }

        public override Scanner CreateScanner(string address, Account account, ScannerOptions options, ScanCompletedCallback callback, object userObject)
        {
            // The account is not passed on; the scanner receives only the address, options,
            // callback and user object.
            return new WebRequestScanner(address, options, callback, userObject);
        }

        public override IEnumerable<IPluginEditor> GetEditors()
        {
            yield return new GeneralPluginEditor();
            yield return new WebRequestPluginEditor();
        }
    }
}
