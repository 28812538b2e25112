/*
 * Wraps a PDU in the community message of SNMPv1, or of v2c through the protected constructor, and
 * unwraps replies to it. GetPduBytes writes the version, the community and the PDU. ParsePdu
 * checks the reply's version against its own, steps over the community and hands the rest to
 * ReadPdu.
 */
using System;
using System.Text;

namespace Sysavik.NetViewer.Plugins.SNMP
{
    /// <summary>
    /// Community message of RFC 1157: SEQUENCE { version 0, community, PDU }.
    /// </summary>
    public class SnmpV1Client : SnmpClient
    {
        private readonly string community;
        private readonly int version;

        public SnmpV1Client(string community)
            : this(community, 0)
        {
        }

        protected SnmpV1Client(string community, int version)
        {
            this.community = community;
            this.version = version;
        }

        public override byte[] GetPduBytes()
        {
            return Ber.Tlv(Ber.Sequence, Ber.Int(version), Ber.Octets(Encoding.UTF8.GetBytes(community)), GetPdu().Encode());
        }

        public override void ParsePdu(byte[] data, int length)
        {
            BerReader message = new BerReader(data, 0, length).Enter(Ber.Sequence);
            long replyVersion = message.ReadInteger();
            if (replyVersion != version)
            {
                throw new ApplicationException("Unexpected SNMP version in reply: " + replyVersion);
            }
            // The reply's community is read past and not compared with this client's.
            message.ReadOctets();
            ReadPdu(message);
        }
    }
}
