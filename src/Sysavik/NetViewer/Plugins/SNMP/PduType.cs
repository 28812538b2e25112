/*
 * Byte codes for each SNMP PDU kind, set on outgoing requests.
 */
namespace Sysavik.NetViewer.Plugins.SNMP
{
	public enum PduType : byte
	{
		Get = 160,
		GetNext = 161,
		Response = 162,
		Set = 163,
		Trap = 164,
		GetBulk = 165,
		Inform = 166,
		V2Trap = 167,
		Report = 168
	}
}
