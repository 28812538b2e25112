/*
 * Builds and reads SNMPv3 messages under USM for a list of users. GetPduBytes takes the last user
 * added and encrypts the scoped PDU when that user has both authentication and privacy. It then
 * writes a digest of the whole message into the 12-byte authentication slot. ParsePdu walks the
 * reply's header and security parameters and finds the user by name. It checks the digest when the
 * reply is authenticated, decrypts when it is private, and passes the PDU inside the scoped PDU to
 * ReadPdu.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Sysavik.NetViewer.Plugins.SNMP.Security;

namespace Sysavik.NetViewer.Plugins.SNMP
{
    /// <summary>
    /// SNMPv3 message (RFC 3412) with the User-based Security Model (RFC 3414). No engine is known
    /// before the request, so it goes to an empty authoritativeEngineID with boots and time 0, and
    /// its keys are localized to that; a reply is checked with keys localized to its own engine ID.
    /// </summary>
    public class SnmpV3Client : SnmpClient
    {
        /// <summary>
        /// 65507 is the largest UDP payload over IPv4: 65535 less the 8-byte UDP header and the
        /// 20-byte IP header. It is sent as msgMaxSize.
        /// </summary>
        private const int MaxMessageSize = 65507;
        private const int UsmSecurityModel = 3;
        /// <summary>
        /// These are bits of the single msgFlags byte; a request with authentication and privacy
        /// carries 1 | 2 | 4 = 7.
        /// </summary>
        private const byte AuthFlag = 1;
        private const byte PrivFlag = 2;
        private const byte ReportableFlag = 4;
        /// <summary>
        /// HMAC-MD5-96 and HMAC-SHA-96 both carry a digest truncated to 12 bytes in
        /// msgAuthenticationParameters.
        /// </summary>
        private const int AuthParametersLength = 12;

        private static int lastMessageId = new Random().Next();

        private readonly List<User> users = new List<User>();

        /// <summary>
        /// A null Auth or Priv means the user does not use that service.
        /// </summary>
        private class User
        {
            public byte[] Name;
            public byte[] AuthPassword;
            public ICryptoProvider Auth;
            public byte[] PrivPassword;
            public ISnmpSecurityProvider Priv;
        }

        public void AddAnonymousUser()
        {
            AddUser(new byte[0]);
        }

        public void AddUser(byte[] name)
        {
            users.Add(new User { Name = name });
        }

        public void AddAuthUser(byte[] name, byte[] authPassword, AuthenticationMethod authentication)
        {
            // PrivacyProtocol.None makes CreatePriv return null, so this user authenticates
            // without encryption.
            AddAuthPrivUser(name, authPassword, authentication, null, PrivacyProtocol.None);
        }

        public void AddAuthPrivUser(byte[] name, byte[] authPassword, AuthenticationMethod authentication,
            byte[] privPassword, PrivacyProtocol privacy)
        {
            users.Add(new User
            {
                Name = name,
                AuthPassword = authPassword,
                Auth = CreateAuth(authentication),
                PrivPassword = privPassword,
                Priv = CreatePriv(privacy)
            });
        }

        /// <summary>
        /// Any method other than MD5 and SHA1 gives null, which the message code treats as no
        /// authentication.
        /// </summary>
        private static ICryptoProvider CreateAuth(AuthenticationMethod authentication)
        {
            switch (authentication)
            {
                case AuthenticationMethod.MD5: return new AuthenticationMD5();
                case AuthenticationMethod.SHA1: return new AuthenticationSHA1();
            }
            return null;
        }

        private static ISnmpSecurityProvider CreatePriv(PrivacyProtocol privacy)
        {
            switch (privacy)
            {
                case PrivacyProtocol.DES: return new PrivacyDES();
                case PrivacyProtocol.AES128: return new PrivacyAES128();
                case PrivacyProtocol.AES192: return new PrivacyAES192();
                case PrivacyProtocol.AES256: return new PrivacyAES256();
                case PrivacyProtocol.TripleDES: return new PrivacyTripleDES();
            }
            return null;
        }

        /// <summary>
        /// Signed by the user added last; with no user the request is anonymous.
        /// </summary>
        public override byte[] GetPduBytes()
        {
            // With no user added, a nameless user without keys is used, and the request goes out
            // without authentication or privacy.
            User user = users.Count > 0 ? users[users.Count - 1] : new User { Name = new byte[0] };
            byte[] engineId = new byte[0];
            const int engineBoots = 0;
            const int engineTime = 0;

            byte flags = ReportableFlag;
            // The scoped PDU holds an empty contextEngineID, an empty contextName and the PDU.
            byte[] msgData = Ber.Tlv(Ber.Sequence, Ber.Octets(engineId), Ber.Octets(new byte[0]), GetPdu().Encode());
            byte[] privParameters = new byte[0];
            // Privacy is applied only together with authentication, because PasswordToKey takes
            // the Auth provider to derive the key; a user with Priv but no Auth sends the scoped
            // PDU unencrypted.
            if (user.Auth != null && user.Priv != null)
            {
                flags |= PrivFlag;
                byte[] key = user.Priv.PasswordToKey(user.PrivPassword, engineId, user.Auth);
                // The ciphertext replaces the scoped PDU as an OCTET STRING, and Encrypt returns
                // the msgPrivacyParameters value through privParameters.
                msgData = Ber.Octets(user.Priv.Encrypt(msgData, 0, msgData.Length, key, engineBoots, engineTime, out privParameters, user.Auth));
            }
            byte[] authParameters = new byte[0];
            if (user.Auth != null)
            {
                flags |= AuthFlag;
                // Twelve zero bytes hold the digest's place, since under RFC 3414 the digest is
                // computed over the message with this field zeroed.
                authParameters = new byte[AuthParametersLength];
            }

            byte[] privTlv = Ber.Octets(privParameters);
            byte[] securityParameters = Ber.Tlv(Ber.Sequence, Ber.Octets(engineId), Ber.Int(engineBoots), Ber.Int(engineTime),
                Ber.Octets(user.Name), Ber.Octets(authParameters), privTlv);
            // Masked like the request-id, so a wrapped counter still gives a non-negative
            // message-id.
            byte[] header = Ber.Tlv(Ber.Sequence, Ber.Int(Interlocked.Increment(ref lastMessageId) & 0x7FFFFFFF),
                Ber.Int(MaxMessageSize), Ber.Octets(new[] { flags }), Ber.Int(UsmSecurityModel));
            // The parts go in this order: version 3, the header, the security parameters wrapped
            // in an OCTET STRING, then msgData. The offset below holds only while msgData stays
            // last.
            byte[] message = Ber.Tlv(Ber.Sequence, Ber.Int(3), header, Ber.Octets(securityParameters), msgData);

            if (user.Auth != null)
            {
                // The authentication parameters end right before the privacy parameters, which
                // close the security parameters, which come right before msgData.
                int authOffset = message.Length - msgData.Length - privTlv.Length - AuthParametersLength;
                // The digest is computed over the finished message with the slot still zero, then
                // copied into the slot. Example: a 200-byte message with 40 bytes of msgData and a
                // 10-byte privTlv has the slot at 200 - 40 - 10 - 12 = 138.
                byte[] digest = user.Auth.Authenticate(user.AuthPassword, engineId, message);
                Array.Copy(digest, 0, message, authOffset, AuthParametersLength);
            }
            return message;
        }

        public override void ParsePdu(byte[] data, int length)
        {
            BerReader message = new BerReader(data, 0, length).Enter(Ber.Sequence);
            long version = message.ReadInteger();
            if (version != 3)
            {
                throw new ApplicationException("Unexpected SNMP version in reply: " + version);
            }
            BerReader header = message.Enter(Ber.Sequence);
            // msgID and msgMaxSize are read and dropped; the reply's message-id is not matched
            // with the request's.
            header.ReadInteger();
            header.ReadInteger();
            byte[] flags = header.ReadOctets();
            long securityModel = header.ReadInteger();
            // Only USM with a one-byte flags field is decoded. Flags of any other length are
            // refused with the same message.
            if (securityModel != UsmSecurityModel || flags.Length != 1)
            {
                throw new ApplicationException("Unsupported SNMPv3 security model: " + securityModel);
            }

            // The security parameters are an OCTET STRING whose content is itself a SEQUENCE, so
            // both are entered.
            BerReader usm = message.Enter(Ber.OctetString).Enter(Ber.Sequence);
            byte[] engineId = usm.ReadOctets();
            int engineBoots = (int)usm.ReadInteger();
            int engineTime = (int)usm.ReadInteger();
            byte[] userName = usm.ReadOctets();
            int authOffset;
            // The out offset is passed with data to SecurityParameters, so the check below can
            // locate the digest bytes in the received buffer.
            byte[] authParameters = usm.ReadOctets(out authOffset);
            byte[] privParameters = usm.ReadOctets();

            // Names match by exact bytes. When names repeat, the first user added wins, and a name
            // never added gives null.
            User user = users.Find(u => u.Name.Length == userName.Length && System.Linq.Enumerable.SequenceEqual(u.Name, userName));
            // The digest is checked only when the reply sets the auth flag, using the user's
            // password and the reply's engine ID.
            if ((flags[0] & AuthFlag) != 0)
            {
                if (user == null || user.Auth == null)
                {
                    throw new ApplicationException("Authenticated reply for an unknown user");
                }
                SecurityParameters incoming = new SecurityParameters(data, length, authOffset, authParameters.Length);
                if (!user.Auth.AuthenticateIncoming(user.AuthPassword, engineId, authParameters, incoming))
                {
                    throw new ApplicationException("Authentication of the reply failed");
                }
            }

            BerReader scopedPdu;
            if ((flags[0] & PrivFlag) != 0)
            {
                // A private reply needs a user with both Auth and Priv, because deriving the key
                // takes the Auth provider.
                if (user == null || user.Auth == null || user.Priv == null)
                {
                    throw new ApplicationException("Encrypted reply for an unknown user");
                }
                // With privacy set, msgData is an OCTET STRING holding the encrypted scoped PDU.
                // The reply's engine boots, engine time and privacy parameters go to Decrypt.
                byte[] encrypted = message.ReadOctets();
                byte[] key = user.Priv.PasswordToKey(user.PrivPassword, engineId, user.Auth);
                byte[] plain = user.Priv.Decrypt(encrypted, 0, encrypted.Length, key, engineBoots, engineTime, privParameters);
                // Padding after the ScopedPDU is left unread.
                scopedPdu = new BerReader(plain, 0, plain.Length).Enter(Ber.Sequence);
            }
            else
            {
                scopedPdu = message.Enter(Ber.Sequence);
            }
            // contextEngineID and contextName are read past before the PDU.
            scopedPdu.ReadOctets();
            scopedPdu.ReadOctets();
            ReadPdu(scopedPdu);
        }
    }
}
