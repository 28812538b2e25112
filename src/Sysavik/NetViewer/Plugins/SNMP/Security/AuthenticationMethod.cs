/*
 * Choices of SNMPv3 authentication hash, with None meaning no authentication.
 */
namespace Sysavik.NetViewer.Plugins.SNMP.Security
{
	public enum AuthenticationMethod
	{
		None = 0,
		MD5 = 1,
		SHA1 = 2
	}
}
