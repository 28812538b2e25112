/*
 * Turns the tag and content bytes of one BER value from a reply into a typed SnmpValue, with one
 * subclass per SNMP type, each rendering itself through ToString. Decode picks the subclass by
 * tag. Integers go through DecodeSigned, unsigned application types through DecodeUnsigned and a
 * cast, and byte-string types get their own copy of the content. Tags it does not know fall back
 * to OpaqueValue.
 */
using System;
using System.Net;
using System.Text;

namespace Sysavik.NetViewer.Plugins.SNMP
{
    /// <summary>
    /// A value of a variable binding, BER-decoded from a reply; ToString gives readable text.
    /// </summary>
    public abstract class SnmpValue
    {
        internal static SnmpValue Decode(byte tag, byte[] data, int offset, int length)
        {
            switch (tag)
            {
                // Integer32 fits an int, so the signed result is narrowed to one.
                case Ber.Integer: return new IntegerValue((int)Ber.DecodeSigned(data, offset, length));
                case Ber.OctetString: return new OctetStringValue(Copy(data, offset, length));
                case Ber.Null: return new NullValue("Null");
                case Ber.ObjectId: return new ObjectIdValue(Ber.DecodeOid(data, offset, length));
                // 0x40 is the IpAddress application tag. IPAddress treats 4 content bytes as IPv4
                // and 16 as IPv6, and throws for any other length.
                case 0x40: return new IpAddressValue(new IPAddress(Copy(data, offset, length)));
                // Tags 0x41 to 0x43 are Counter32, Gauge32 and TimeTicks. Their content is read
                // without a sign, so 00 FF FF FF FF decodes to 4294967295, which fits a uint.
                case 0x41: return new CounterValue((uint)Ber.DecodeUnsigned(data, offset, length));
                case 0x42: return new GaugeValue((uint)Ber.DecodeUnsigned(data, offset, length));
                case 0x43: return new TimeTicksValue((uint)Ber.DecodeUnsigned(data, offset, length));
                case 0x44: return new OpaqueValue(Copy(data, offset, length));
                // 0x46 is Counter64, kept whole as a ulong.
                case 0x46: return new Counter64Value(Ber.DecodeUnsigned(data, offset, length));
                // Context tags 0x80 to 0x82 are the binding exceptions of RFC 3416 and are shown
                // by name.
                case 0x80: return new NullValue("noSuchObject");
                case 0x81: return new NullValue("noSuchInstance");
                case 0x82: return new NullValue("endOfMibView");
            }
            // Any other tag keeps its raw content bytes.
            return new OpaqueValue(Copy(data, offset, length));
        }

        private static byte[] Copy(byte[] data, int offset, int length)
        {
            // The copy gives the value its own bytes, independent of the array that was decoded.
            byte[] value = new byte[length];
            Array.Copy(data, offset, value, 0, length);
            return value;
        }

        internal static string ToHex(byte[] value)
        {
            // BitConverter gives 0A-1B-FF, shown here as 0A 1B FF; an empty array gives an empty
            // string.
            return BitConverter.ToString(value).Replace('-', ' ');
        }
    }

    /// <summary>
    /// INTEGER (Integer32).
    /// </summary>
    public class IntegerValue : SnmpValue
    {
        private readonly int value;

        public IntegerValue(int value)
        {
            this.value = value;
        }

        public int GetIntValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Counter32.
    /// </summary>
    public class CounterValue : SnmpValue
    {
        private readonly uint value;

        public CounterValue(uint value)
        {
            this.value = value;
        }

        /// <summary>
        /// Widened to long, so every Counter32 value up to 4294967295 comes back positive.
        /// </summary>
        public long GetIntValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Gauge32 (Unsigned32).
    /// </summary>
    public class GaugeValue : SnmpValue
    {
        private readonly uint value;

        public GaugeValue(uint value)
        {
            this.value = value;
        }

        public uint GetValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// TimeTicks: hundredths of a second, an unsigned 32-bit value like Gauge32.
    /// </summary>
    public class TimeTicksValue : GaugeValue
    {
        public TimeTicksValue(uint ticks)
            : base(ticks)
        {
        }

        public override string ToString()
        {
            // Ticks times 10 gives milliseconds, so 123456 ticks shows as 123456
            // (00:20:34.5600000).
            return string.Format("{0} ({1})", GetValue(), TimeSpan.FromMilliseconds(GetValue() * 10.0));
        }
    }

    /// <summary>
    /// Counter64.
    /// </summary>
    public class Counter64Value : SnmpValue
    {
        private readonly ulong value;

        public Counter64Value(ulong value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// OCTET STRING: shown as text when it is printable, otherwise as hex bytes.
    /// </summary>
    public class OctetStringValue : SnmpValue
    {
        private readonly byte[] value;

        public OctetStringValue(byte[] value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            foreach (byte b in value)
            {
                // A single byte outside 0x20 to 0x7E, other than CR, LF or tab, turns the whole
                // value into hex: "ab" followed by 0x00 gives 61 62 00.
                if ((b < 0x20 || b > 0x7E) && b != '\r' && b != '\n' && b != '\t')
                {
                    return ToHex(value);
                }
            }
            // Reached only when every byte is printable; an empty value gives an empty string.
            return Encoding.ASCII.GetString(value);
        }
    }

    /// <summary>
    /// OBJECT IDENTIFIER, in dotted form.
    /// </summary>
    public class ObjectIdValue : SnmpValue
    {
        private readonly string oid;

        public ObjectIdValue(string oid)
        {
            this.oid = oid;
        }

        public override string ToString()
        {
            return oid;
        }
    }

    /// <summary>
    /// IpAddress.
    /// </summary>
    public class IpAddressValue : SnmpValue
    {
        private readonly IPAddress address;

        public IpAddressValue(IPAddress address)
        {
            this.address = address;
        }

        public override string ToString()
        {
            return address.ToString();
        }
    }

    /// <summary>
    /// Opaque, and any tag not known here: the raw bytes.
    /// </summary>
    public class OpaqueValue : SnmpValue
    {
        private readonly byte[] value;

        public OpaqueValue(byte[] value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return ToHex(value);
        }
    }

    /// <summary>
    /// NULL, and the exceptions noSuchObject, noSuchInstance and endOfMibView, by name.
    /// </summary>
    public class NullValue : SnmpValue
    {
        private readonly string name;

        public NullValue(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
