/*
 * Contract for a dialog that lets a user pick an OID, filling in its MIB file, name and syntax.
 */
using System.Windows.Forms;

namespace Sysavik.NetViewer.Plugins.SNMP
{
	public interface IMibBrowser
	{
		bool GetOidInfo(Form ownerForm, OidInfo oidInfo);
	}

	public class OidInfo
	{
		public string OID;
		public string MibFile;
		public string Name;
		public string Syntax;
	}
}
