/*
 * Choices of SNMPv3 encryption cipher, with None meaning no privacy.
 */
namespace Sysavik.NetViewer.Plugins.SNMP.Security
{
	public enum PrivacyProtocol
	{
		None = 0,
		DES = 1,
		AES128 = 2,
		AES192 = 3,
		AES256 = 4,
		TripleDES = 5
	}
}
