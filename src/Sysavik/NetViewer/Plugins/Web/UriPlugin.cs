/*
 * Registers the URI plugin, which loads response-time options and creates a UriScanner for an
 * address.
 */
using System.Collections.Generic;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.Web
{
    public class UriPlugin : Plugin
    {
        public override string Name => "URI";

        public override ScannerOptions LoadOptions(IOptionsLoader loader)
        {
            return new ResponseTimeOptions(loader);
        }
        
		public override Scanner CreateScanner(string address, Account account, ScannerOptions options, 
			ScanCompletedCallback callback, object userObject)
		{
			// The cast requires the ResponseTimeOptions that LoadOptions returned; any other
			// options type throws InvalidCastException.
			return new UriScanner(address, (ResponseTimeOptions)options, callback, userObject);
		}

        public override IEnumerable<IPluginEditor> GetEditors()
        {
            yield return new GeneralPluginEditor();
            yield return new ResponseTimePluginEditor();
        }
    }
}
