/*
 * SNMP protocol versions, each selecting the client type used to poll.
 */
namespace Sysavik.NetViewer.Plugins.SNMP
{
	public enum SnmpVersion
	{
		SNMPv1 = 0,
		SNMPv2 = 1,
		SNMPv3 = 3
	}
}
