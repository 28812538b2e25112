/*
 * How AbstractWmiScanner folds all decoded values into one reported number.
 */
using System.Windows.Forms;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public enum WmiOperation
    {
        Minimum,
        Maximum,
        Summary,
        Average
    }
}
