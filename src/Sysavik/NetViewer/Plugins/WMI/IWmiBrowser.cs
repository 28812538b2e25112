/*
 * The editor calls this hook to edit a WmiQuery and copies the fields back on true.
 */
using System.Windows.Forms;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public interface IWmiBrowser
    {
        bool GetWmiQuery(Form ownerForm, WmiQuery wmiQuery);
    }
}
