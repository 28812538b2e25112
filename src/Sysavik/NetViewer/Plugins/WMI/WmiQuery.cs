/*
 * The namespace and query pair that the editor exchanges with IWmiBrowser.
 */
namespace Sysavik.NetViewer.Plugins.WMI
{
    public class WmiQuery
    {
        public string Namespace;
        public string Query;
    }
}
