/*
 * Encrypts and decrypts SNMP scoped PDUs in CBC mode, with DES here and Triple-DES in the
 * subclass. The key holds the cipher key followed by an 8-byte pre-IV. Encrypt builds 8
 * privacy-parameter bytes from engine boots and a process-wide counter, then XORs them with the
 * pre-IV to get the IV; Decrypt rebuilds that IV from the received parameters. Plaintext is
 * zero-padded to a multiple of 8, and Decrypt returns whole blocks. WriteInt is shared with the
 * AES provider.
 */
using System;
using System.Security.Cryptography;
using System.Threading;

namespace Sysavik.NetViewer.Plugins.SNMP.Security
{
    /// <summary>
    /// CBC-DES privacy of RFC 3414 8.1: the first 8 bytes of the key encrypt, the next 8 are the
    /// pre-IV; the salt, engine boots and a local counter, is the privacy parameters and is XORed
    /// with the pre-IV into the IV. The plaintext is padded to whole blocks.
    /// </summary>
    internal class PrivacyDES : ISnmpSecurityProvider
    {
        /// <summary>
        /// Shared across instances and threads; Interlocked.Increment wraps from int.MaxValue to
        /// int.MinValue.
        /// </summary>
        private static int lastSalt = new Random().Next();

        /// <summary>
        /// Also marks where the pre-IV starts in the key: key bytes 8–15 for DES.
        /// </summary>
        protected virtual int CipherKeyLength
        {
            get { return 8; }
        }

        protected virtual SymmetricAlgorithm CreateCipher()
        {
            return DES.Create();
        }

        public int GetMinimumKeyLength()
        {
            // 16 bytes for DES and 32 for Triple-DES; the minimum and maximum are equal.
            return CipherKeyLength + 8;
        }

        public int GetMaximumKeyLength()
        {
            return CipherKeyLength + 8;
        }

        public int GetPrivacyParametersLength()
        {
            return 8;
        }

        public int GetEncryptedLength(int length)
        {
            // Rounds up to a multiple of 8: 20 gives 24, and 0 stays 0.
            return (length + 7) / 8 * 8;
        }

        public byte[] Encrypt(byte[] data, int offset, int length, byte[] key, int engineBoots, int engineTime,
            out byte[] privacyParameters, ICryptoProvider authProvider)
        {
            privacyParameters = new byte[8];
            WriteInt(privacyParameters, 0, engineBoots);
            WriteInt(privacyParameters, 4, Interlocked.Increment(ref lastSalt));
            // The new array starts zeroed, so the padding bytes are zeros.
            byte[] plain = new byte[GetEncryptedLength(length)];
            Array.Copy(data, offset, plain, 0, length);
            using (ICryptoTransform transform = CreateTransform(key, privacyParameters, true))
            {
                return transform.TransformFinalBlock(plain, 0, plain.Length);
            }
        }

        public byte[] Decrypt(byte[] data, int offset, int length, byte[] key, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            // CBC without padding needs whole blocks.
            if (length % 8 != 0 || privacyParameters.Length != 8)
            {
                throw new CryptographicException("Invalid encrypted data");
            }
            using (ICryptoTransform transform = CreateTransform(key, privacyParameters, false))
            {
                return transform.TransformFinalBlock(data, offset, length);
            }
        }

        private ICryptoTransform CreateTransform(byte[] key, byte[] salt, bool encrypt)
        {
            byte[] cipherKey = new byte[CipherKeyLength];
            Array.Copy(key, cipherKey, CipherKeyLength);
            byte[] iv = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                // The IV is the pre-IV XOR the salt. The boots and time arguments passed to
                // Decrypt play no part; the IV comes only from the key and the salt.
                iv[i] = (byte)(key[CipherKeyLength + i] ^ salt[i]);
            }
            // The transform is created before the algorithm object is disposed and is returned for
            // the caller to dispose.
            using (SymmetricAlgorithm cipher = CreateCipher())
            {
                cipher.Mode = CipherMode.CBC;
                cipher.Padding = PaddingMode.None;
                return encrypt ? cipher.CreateEncryptor(cipherKey, iv) : cipher.CreateDecryptor(cipherKey, iv);
            }
        }

        internal static void WriteInt(byte[] buffer, int offset, long value)
        {
            // Writes the lowest 32 bits big-endian: 0x0102030405 is written as 02 03 04 05.
            for (int i = 3; i >= 0; i--)
            {
                buffer[offset + i] = (byte)value;
                value >>= 8;
            }
        }

        public virtual bool CanExtendShortKey()
        {
            return false;
        }

        public virtual byte[] ExtendShortKey(byte[] shortKey, byte[] password, byte[] engineId, ICryptoProvider authProvider)
        {
            throw new NotSupportedException("DES keys are not extended");
        }

        public byte[] PasswordToKey(byte[] password, byte[] engineId, ICryptoProvider authProvider)
        {
            byte[] key = authProvider.PasswordToKey(password, engineId);
            // DES has no extension, so a short key passes through unchanged.
            return key.Length < GetMinimumKeyLength() && CanExtendShortKey()
                ? ExtendShortKey(key, password, engineId, authProvider)
                : key;
        }
    }

    /// <summary>
    /// Triple-DES EDE in CBC mode: 24 bytes of key, then 8 of pre-IV, salted as DES is. A localized
    /// key shorter than 32 bytes is extended by localizing a key made from it as the password, and
    /// so on.
    /// </summary>
    internal class PrivacyTripleDES : PrivacyDES
    {
        protected override int CipherKeyLength
        {
            get { return 24; }
        }

        protected override SymmetricAlgorithm CreateCipher()
        {
            return TripleDES.Create();
        }

        public override bool CanExtendShortKey()
        {
            return true;
        }

        public override byte[] ExtendShortKey(byte[] shortKey, byte[] password, byte[] engineId, ICryptoProvider authProvider)
        {
            byte[] key = shortKey;
            byte[] last = shortKey;
            // Each round localizes the previous piece as if it were a password and appends it. A
            // 16-byte MD5 key reaches 32 bytes after one round, and a 20-byte SHA-1 key reaches
            // 40.
            while (key.Length < GetMinimumKeyLength())
            {
                last = authProvider.PasswordToKey(last, engineId);
                byte[] longer = new byte[key.Length + last.Length];
                key.CopyTo(longer, 0);
                last.CopyTo(longer, key.Length);
                key = longer;
            }
            return key;
        }
    }
}
