namespace Sysavik.NetViewer.Plugins.SNMP
{
    /// <summary>
    /// Builds one request message around its PDU and decodes a reply into GetPdu().
    /// </summary>
    public abstract class SnmpClient
    {
        private SnmpPdu pdu = new SnmpPdu();

        public SnmpPdu GetPdu()
        {
            return pdu;
        }

        /// <summary>
        /// The whole encoded message.
        /// </summary>
        public abstract byte[] GetPduBytes();

        /// <summary>
        /// Decodes a whole reply; the PDU it carries replaces GetPdu().
        /// </summary>
        public abstract void ParsePdu(byte[] data, int length);

        internal void ReadPdu(BerReader reader)
        {
            pdu = SnmpPdu.Decode(reader);
        }
    }
}
