namespace Sysavik.NetViewer.Plugins.SNMP
{
    /// <summary>
    /// Community message of SNMPv2c: the v1 framing with version 1.
    /// </summary>
    public class SnmpV2cClient : SnmpV1Client
    {
        public SnmpV2cClient(string community)
            : base(community, 1)
        {
        }
    }
}
