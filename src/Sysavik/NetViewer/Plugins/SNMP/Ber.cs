/*
 * Encodes and decodes the BER pieces that SNMP needs. The static Ber class builds each value as a
 * finished tag-length-content array; constructed values such as sequences are made by passing
 * already-encoded children to Tlv. Ber also decodes integer and OID contents from a span of a byte
 * array. BerReader walks such an array the other way: each Read consumes one TLV, Enter returns a
 * child reader confined to one TLV's content, and the typed readers check the tag before decoding.
 * All readers share the one array and report offsets into it, so callers can locate a field inside
 * the whole message.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Sysavik.NetViewer.Plugins.SNMP
{
    /// <summary>
    /// BER encoding of the few ASN.1 types SNMP messages are made of (X.690, definite lengths).
    /// </summary>
    internal static class Ber
    {
        public const byte Integer = 0x02;
        public const byte OctetString = 0x04;
        public const byte Null = 0x05;
        public const byte ObjectId = 0x06;
        /// <summary>
        /// Sequence is universal tag 0x10 with the constructed bit 0x20 set.
        /// </summary>
        public const byte Sequence = 0x30;

        /// <summary>
        /// Tag, length and the parts joined as the content.
        /// </summary>
        public static byte[] Tlv(byte tag, params byte[][] parts)
        {
            // The parts are summed first because the length must be written before the content.
            int length = 0;
            foreach (byte[] part in parts)
            {
                length += part.Length;
            }

            MemoryStream stream = new MemoryStream();
            stream.WriteByte(tag);
            if (length < 0x80)
            {
                stream.WriteByte((byte)length);
            }
            else
            {
                // Long form: 0x80 | count of length bytes, then the length big-endian.
                byte[] bytes = BitConverter.GetBytes(length);
                // Picks the fewest bytes that hold the length. For example, 300 (0x012C) needs 2
                // bytes and is written 82 01 2C.
                int count = length > 0xFFFFFF ? 4 : length > 0xFFFF ? 3 : length > 0xFF ? 2 : 1;
                stream.WriteByte((byte)(0x80 | count));
                for (int i = count - 1; i >= 0; i--)
                {
                    // On a little-endian machine, bytes[i] is the i-th least significant byte, so
                    // counting i down writes the most significant byte first.
                    stream.WriteByte(BitConverter.IsLittleEndian ? bytes[i] : bytes[3 - i]);
                }
            }
            foreach (byte[] part in parts)
            {
                stream.Write(part, 0, part.Length);
            }
            return stream.ToArray();
        }

        /// <summary>
        /// Two's complement in the fewest bytes, e.g. 127 is 7F and 128 is 00 80.
        /// </summary>
        public static byte[] Int(long value)
        {
            List<byte> bytes = new List<byte>();
            do
            {
                // Takes the lowest 8 bits and puts them in front, building the value big-endian.
                bytes.Insert(0, (byte)value);
                value >>= 8;
            }
            while (!(value == 0 && (bytes[0] & 0x80) == 0) && !(value == -1 && (bytes[0] & 0x80) != 0));
            return Tlv(Integer, bytes.ToArray());
        }

        public static byte[] Octets(byte[] value)
        {
            return Tlv(OctetString, value);
        }

        /// <summary>
        /// "1.3.6.1.2.1.1.5.0" or ".1.3.6…": the first two arcs share one sub-identifier, each is
        /// written base 128. Anything else, such as "Process.Count", throws FormatException.
        /// </summary>
        public static byte[] Oid(string dotted)
        {
            // A leading dot and surrounding spaces are ignored. An empty part, as in "1..3", makes
            // uint.Parse throw FormatException, and an arc above uint.MaxValue throws
            // OverflowException.
            string[] parts = dotted.Trim().TrimStart('.').Split('.');
            if (parts.Length < 2)
            {
                throw new FormatException("Invalid OID: " + dotted);
            }
            uint[] arcs = new uint[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                arcs[i] = uint.Parse(parts[i], System.Globalization.NumberStyles.None);
            }
            // The first arc must be 0 to 2, and under 0 or 1 the second arc must be below 40. This
            // keeps the combined first sub-identifier unambiguous.
            if (arcs[0] > 2 || (arcs[0] < 2 && arcs[1] > 39))
            {
                throw new FormatException("Invalid OID: " + dotted);
            }

            List<byte> bytes = new List<byte>();
            for (int i = 1; i < arcs.Length; i++)
            {
                // The first two arcs combine, so 1.3 gives 1*40+3 = 43 (0x2B). Using ulong keeps
                // 2.x with a large second arc from overflowing.
                ulong arc = i == 1 ? arcs[0] * 40UL + arcs[1] : arcs[i];
                int start = bytes.Count;
                bytes.Add((byte)(arc & 0x7F));
                while ((arc >>= 7) > 0)
                {
                    // Each higher 7-bit group is inserted in front with the continuation bit set:
                    // 840 becomes 86 48.
                    bytes.Insert(start, (byte)(0x80 | (arc & 0x7F)));
                }
            }
            return Tlv(ObjectId, bytes.ToArray());
        }

        public static string DecodeOid(byte[] data, int offset, int length)
        {
            List<string> arcs = new List<string>();
            ulong arc = 0;
            for (int i = offset; i < offset + length; i++)
            {
                // Accumulates 7-bit groups until a byte without the high bit ends a
                // sub-identifier. Trailing bytes that still have the high bit set never produce an
                // arc.
                arc = (arc << 7) | (uint)(data[i] & 0x7F);
                if ((data[i] & 0x80) == 0)
                {
                    if (arcs.Count == 0)
                    {
                        // The first sub-identifier packs two arcs, and every value of 80 or more
                        // belongs to arc 2. For example, 43 gives 1.3 and 100 gives 2.20.
                        ulong first = Math.Min(arc / 40, 2);
                        arcs.Add(first.ToString());
                        arcs.Add((arc - first * 40).ToString());
                    }
                    else
                    {
                        arcs.Add(arc.ToString());
                    }
                    arc = 0;
                }
            }
            return string.Join(".", arcs.ToArray());
        }

        public static long DecodeSigned(byte[] data, int offset, int length)
        {
            // Starts at -1 (all ones) when the first byte's top bit is set, so shifting the bytes
            // in sign-extends the result: FF 7F gives -129. Empty content gives 0.
            long value = length > 0 && (data[offset] & 0x80) != 0 ? -1 : 0;
            for (int i = offset; i < offset + length; i++)
            {
                value = (value << 8) | data[i];
            }
            return value;
        }

        public static ulong DecodeUnsigned(byte[] data, int offset, int length)
        {
            ulong value = 0;
            for (int i = offset; i < offset + length; i++)
            {
                // Decodes big-endian; if there are more than eight bytes, the earliest ones shift
                // out of the 64-bit value.
                value = (value << 8) | data[i];
            }
            return value;
        }
    }

    /// <summary>
    /// Reads the TLVs one after another within a window of a byte array; positions stay those of
    /// the whole array.
    /// </summary>
    internal class BerReader
    {
        private readonly byte[] data;
        private readonly int end;
        /// <summary>
        /// Index of the next unread byte. The end field is exclusive, equal to the window's offset
        /// plus length.
        /// </summary>
        private int position;

        public BerReader(byte[] data, int offset, int length)
        {
            this.data = data;
            this.position = offset;
            this.end = offset + length;
        }

        public bool HasMore
        {
            get { return position < end; }
        }

        /// <summary>
        /// Reads the next TLV; its content lies at offset for length bytes.
        /// </summary>
        public byte Read(out int offset, out int length)
        {
            // A tag and the first length byte need two bytes; only single-byte tags are read.
            if (position + 2 > end)
            {
                throw new FormatException("Truncated SNMP message");
            }
            byte tag = data[position++];
            length = data[position++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                // Rejects the indefinite form (0x80), lengths longer than four bytes, and length
                // bytes that run past the window.
                if (count == 0 || count > 4 || position + count > end)
                {
                    throw new FormatException("Invalid BER length");
                }
                length = (int)Ber.DecodeUnsigned(data, position, count);
                position += count;
            }
            // A four-byte length above int.MaxValue casts to a negative number, which this check
            // rejects. Content also may not run past this reader's end, even if the array
            // continues.
            if (length < 0 || position + length > end)
            {
                throw new FormatException("Truncated SNMP message");
            }
            // The offset points into the whole array, not into the window.
            offset = position;
            position += length;
            return tag;
        }

        private void Expect(byte expected, out int offset, out int length)
        {
            byte tag = Read(out offset, out length);
            if (tag != expected)
            {
                throw new FormatException(string.Format("Expected BER tag 0x{0:X2}, found 0x{1:X2}", expected, tag));
            }
        }

        /// <summary>
        /// A reader over the content of the next TLV, which must have the given tag.
        /// </summary>
        public BerReader Enter(byte tag)
        {
            int offset, length;
            Expect(tag, out offset, out length);
            // The child window covers just the TLV's content; this reader has already moved past
            // it.
            return new BerReader(data, offset, length);
        }

        /// <summary>
        /// A reader over the content of the next TLV, whatever its tag.
        /// </summary>
        public BerReader Enter(out byte tag)
        {
            int offset, length;
            tag = Read(out offset, out length);
            return new BerReader(data, offset, length);
        }

        public long ReadInteger()
        {
            int offset, length;
            Expect(Ber.Integer, out offset, out length);
            return Ber.DecodeSigned(data, offset, length);
        }

        public byte[] ReadOctets()
        {
            int offset;
            return ReadOctets(out offset);
        }

        /// <summary>
        /// The offset tells where the octets lie in the whole message, which is the position
        /// SecurityParameters takes.
        /// </summary>
        public byte[] ReadOctets(out int offset)
        {
            int length;
            Expect(Ber.OctetString, out offset, out length);
            byte[] value = new byte[length];
            Array.Copy(data, offset, value, 0, length);
            return value;
        }

        public string ReadOid()
        {
            int offset, length;
            Expect(Ber.ObjectId, out offset, out length);
            return Ber.DecodeOid(data, offset, length);
        }

        public SnmpValue ReadValue()
        {
            int offset, length;
            // Any tag is read here; the tag is passed along with the content to SnmpValue.Decode.
            byte tag = Read(out offset, out length);
            return SnmpValue.Decode(tag, data, offset, length);
        }
    }
}
