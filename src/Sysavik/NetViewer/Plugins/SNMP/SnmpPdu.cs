/*
 * Holds one SNMP PDU and converts it to and from BER. Encode writes the type tag, this instance's
 * request-id, a zero error-status and error-index, and a binding list whose values are all NULL.
 * Decode reads a reply PDU into a fresh instance. Callers fill the bindings through GetVarBinds,
 * and the PDU enumerates them directly. Request-ids come from one counter that every instance in
 * the process shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Sysavik.NetViewer.Plugins.SNMP
{
    /// <summary>
    /// A PDU (RFC 3416): its type, a request-id, error-status and error-index, and the variable
    /// bindings, which foreach lists.
    /// </summary>
    public class SnmpPdu : IEnumerable<VarBinding>
    {
        /// <summary>
        /// Indexed by error-status, so status 2 gives noSuchName. Entry 0 is never read, because
        /// Decode looks up a name only for a non-zero status.
        /// </summary>
        private static readonly string[] ErrorNames =
        {
            "noError", "tooBig", "noSuchName", "badValue", "readOnly", "genErr", "noAccess",
            "wrongType", "wrongLength", "wrongEncoding", "wrongValue", "noCreation",
            "inconsistentValue", "resourceUnavailable", "commitFailed", "undoFailed",
            "authorizationError", "notWritable", "inconsistentName"
        };

        /// <summary>
        /// Shared by every PDU in the process and started at a random value; Interlocked gives
        /// concurrent constructions distinct ids.
        /// </summary>
        private static int lastRequestId = new Random().Next();

        private readonly VarBindList varBinds = new VarBindList();
        private PduType pduType = PduType.Get;
        /// <summary>
        /// Masking off the sign bit keeps the id non-negative once the counter wraps: int.MaxValue
        /// + 1 wraps to int.MinValue, which masks to 0.
        /// </summary>
        private readonly int requestId = Interlocked.Increment(ref lastRequestId) & 0x7FFFFFFF;

        public VarBindList GetVarBinds()
        {
            return varBinds;
        }

        public void SetPduTypeValue(PduType pduType)
        {
            this.pduType = pduType;
        }

        internal byte[] Encode()
        {
            List<byte[]> bindings = new List<byte[]>();
            foreach (VarBinding binding in varBinds)
            {
                // The value a binding holds is not encoded; every binding goes out with a NULL
                // value.
                bindings.Add(Ber.Tlv(Ber.Sequence, Ber.Oid(binding.GetOid()), Ber.Tlv(Ber.Null)));
            }
            // Error-status and error-index are always encoded as 0.
            return Ber.Tlv((byte)pduType, Ber.Int(requestId), Ber.Int(0), Ber.Int(0),
                Ber.Tlv(Ber.Sequence, bindings.ToArray()));
        }

        /// <summary>
        /// Reads a PDU; a non-zero error-status throws with its name and index.
        /// </summary>
        internal static SnmpPdu Decode(BerReader reader)
        {
            byte tag;
            SnmpPdu pdu = new SnmpPdu();
            // The outer tag becomes the PDU type without being checked against any known type.
            BerReader content = reader.Enter(out tag);
            pdu.pduType = (PduType)tag;
            // The reply's request-id is read and dropped, and it is not compared with the
            // request's id; the new PDU keeps the id it drew from the counter when it was
            // constructed.
            content.ReadInteger();
            long errorStatus = content.ReadInteger();
            long errorIndex = content.ReadInteger();
            if (errorStatus != 0)
            {
                // Status 5 gives genErr. A negative status, or one past the 19 names such as 19,
                // is shown as its number.
                string name = errorStatus > 0 && errorStatus < ErrorNames.Length
                    ? ErrorNames[errorStatus] : errorStatus.ToString();
                throw new ApplicationException(string.Format("SNMP error {0} at index {1}", name, errorIndex));
            }

            BerReader list = content.Enter(Ber.Sequence);
            // Each binding is a SEQUENCE of an OID and a value of any tag. The loop runs until the
            // list content is used up, so an empty list gives a PDU with no bindings.
            while (list.HasMore)
            {
                BerReader binding = list.Enter(Ber.Sequence);
                string oid = binding.ReadOid();
                pdu.varBinds.Add(new VarBinding(oid, binding.ReadValue()));
            }
            return pdu;
        }

        public IEnumerator<VarBinding> GetEnumerator()
        {
            return varBinds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The variable bindings of a PDU; a request names each OID with a NULL value.
    /// </summary>
    public class VarBindList : List<VarBinding>
    {
        public void AddOid(string oid)
        {
            Add(new VarBinding(oid, new NullValue("Null")));
        }
    }

    public class VarBinding
    {
        private readonly string oid;
        private readonly SnmpValue value;

        public VarBinding(string oid, SnmpValue value)
        {
            this.oid = oid;
            this.value = value;
        }

        public string GetOid()
        {
            return oid;
        }

        public SnmpValue GetValue()
        {
            return value;
        }
    }
}
