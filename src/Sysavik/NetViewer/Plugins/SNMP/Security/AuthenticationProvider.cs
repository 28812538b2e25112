/*
 * Computes and checks HMAC-based message digests for SNMP user authentication, with a subclass
 * choosing MD5 or SHA-1 as the hash. PasswordToKey stretches a password into a key and localizes
 * it to an engine ID. Authenticate truncates the HMAC of a message to 12 bytes, and
 * AuthenticateIncoming recomputes that over the received message with its digest field zeroed,
 * then compares. The password overloads run the full key derivation on every call.
 */
using System.Security.Cryptography;

namespace Sysavik.NetViewer.Plugins.SNMP.Security
{
    /// <summary>
    /// HMAC-96 authentication of RFC 3414: keys from passwords by its password-to-key algorithm,
    /// localized to an engine ID, and the first 12 bytes of the HMAC as the digest.
    /// </summary>
    internal abstract class AuthenticationProvider : ICryptoProvider
    {
        /// <summary>
        /// Length of the digest carried in messages, whatever the hash size.
        /// </summary>
        private const int MacLength = 12;

        protected abstract HashAlgorithm CreateHash();

        protected abstract HMAC CreateHmac(byte[] key);

        /// <summary>
        /// Full hash size in bytes: 16 for MD5 and 20 for SHA-1. This is the localized key length,
        /// not the MAC length.
        /// </summary>
        public int GetDigestLength()
        {
            using (HashAlgorithm hash = CreateHash())
            {
                return hash.HashSize / 8;
            }
        }

        public byte[] ComputeHash(byte[] data, int offset, int count)
        {
            using (HashAlgorithm hash = CreateHash())
            {
                return hash.ComputeHash(data, offset, count);
            }
        }

        /// <summary>
        /// Ku is the hash of 1 MB of the password repeated (RFC 3414 A.2); the localized key is
        /// the hash of Ku, the engine ID and Ku again.
        /// </summary>
        public byte[] PasswordToKey(byte[] password, byte[] engineId)
        {
            byte[] ku;
            using (HashAlgorithm hash = CreateHash())
            {
                // Uses 64-byte blocks, so 1048576 / 64 = 16384 blocks are hashed. The index runs
                // on across blocks so the password repeats seamlessly; an empty password makes %
                // throw DivideByZeroException.
                byte[] block = new byte[64];
                int index = 0;
                for (int count = 0; count < 1048576; count += block.Length)
                {
                    for (int i = 0; i < block.Length; i++)
                    {
                        block[i] = password[index++ % password.Length];
                    }
                    hash.TransformBlock(block, 0, block.Length, null, 0);
                }
                // The empty final block only finishes the hash, and Hash is valid only after this
                // call.
                hash.TransformFinalBlock(block, 0, 0);
                ku = hash.Hash;
            }

            // Builds Ku, then the engine ID, then Ku again: for MD5 and a 12-byte engine ID that
            // is 16 + 12 + 16 = 44 bytes.
            byte[] localize = new byte[ku.Length * 2 + engineId.Length];
            ku.CopyTo(localize, 0);
            engineId.CopyTo(localize, ku.Length);
            ku.CopyTo(localize, ku.Length + engineId.Length);
            return ComputeHash(localize, 0, localize.Length);
        }

        public byte[] Authenticate(byte[] password, byte[] engineId, byte[] message)
        {
            return Authenticate(PasswordToKey(password, engineId), message);
        }

        public byte[] Authenticate(byte[] authKey, byte[] message)
        {
            using (HMAC hmac = CreateHmac(authKey))
            {
                byte[] mac = new byte[MacLength];
                // hmac.ComputeHash returns 16 or 20 bytes, and only the first 12 are kept.
                System.Array.Copy(hmac.ComputeHash(message), mac, MacLength);
                return mac;
            }
        }

        public bool AuthenticateIncoming(byte[] password, byte[] engineId, byte[] authParameters, SecurityParameters message)
        {
            return AuthenticateIncoming(PasswordToKey(password, engineId), authParameters, message);
        }

        public bool AuthenticateIncoming(byte[] authKey, byte[] authParameters, SecurityParameters message)
        {
            // Parameters of the wrong length fail without any hashing.
            if (authParameters.Length != MacLength)
            {
                return false;
            }
            // The sender zeroed this field before computing its digest, so the check must zero it
            // too.
            byte[] mac = Authenticate(authKey, message.GetMessageWithZeroedAuthParameters());
            return System.Linq.Enumerable.SequenceEqual(mac, authParameters);
        }
    }

    /// <summary>
    /// usmHMACMD5AuthProtocol.
    /// </summary>
    internal class AuthenticationMD5 : AuthenticationProvider
    {
        protected override HashAlgorithm CreateHash()
        {
            return MD5.Create();
        }

        protected override HMAC CreateHmac(byte[] key)
        {
            return new HMACMD5(key);
        }
    }

    /// <summary>
    /// usmHMACSHAAuthProtocol.
    /// </summary>
    internal class AuthenticationSHA1 : AuthenticationProvider
    {
        protected override HashAlgorithm CreateHash()
        {
            return SHA1.Create();
        }

        protected override HMAC CreateHmac(byte[] key)
        {
            return new HMACSHA1(key);
        }
    }
}
