/*
 * Registers the "External" plugin: LoadOptions builds ExternalOptions, CreateScanner pairs an
 * ExternalScanner with those options, and GetEditors supplies the option pages in order.
 */
using System.Collections.Generic;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.Ext
{
  public class ExternalPlugin : Plugin { 

    public override string Name { get { return "External"; } }

    public override ScannerOptions LoadOptions(IOptionsLoader loader) 
    { 
      return new ExternalOptions(loader);
    }

    public override Scanner CreateScanner(string address, Account account, 
      ScannerOptions options, ScanCompletedCallback callback, object userObject) 
    { 
      // The cast requires options to be the ExternalOptions object that LoadOptions produced.
      return new ExternalScanner(address, (ExternalOptions)options, callback, userObject);
    }

    public override IEnumerable<IPluginEditor> GetEditors() 
    { 
      // The editors are yielded lazily in this order, specific page first and general page second.
      yield return new ExternalPluginEditor();
      yield return new GeneralPluginEditor();
    }

  }
}
