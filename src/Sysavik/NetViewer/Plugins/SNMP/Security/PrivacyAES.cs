/*
 * Encrypts and decrypts SNMP scoped PDUs with AES in CFB-128 mode; each subclass fixes the key
 * size at 16, 24 or 32 bytes. Encrypt takes a fresh 64-bit salt from a process-wide counter, sends
 * it as the 8 privacy-parameter bytes, and builds the IV from engine boots, engine time and that
 * salt. Decrypt rebuilds the same IV from the received parameters. The output is the same length
 * as the input, with no padding. When the authentication hash gives a key shorter than the cipher
 * needs, the key is lengthened by appending hashes.
 */
using System;
using System.Security.Cryptography;
using System.Threading;

namespace Sysavik.NetViewer.Plugins.SNMP.Security
{
    /// <summary>
    /// AES in CFB-128 mode (RFC 3826): the IV is engine boots, engine time and a 64-bit local salt,
    /// and the salt is the privacy parameters. The key is the first bytes of the localized key; a
    /// shorter one is extended by appending the hash of the key so far until it is long enough.
    /// </summary>
    internal abstract class PrivacyAES : ISnmpSecurityProvider
    {
        /// <summary>
        /// Shared by all instances and threads. It is seeded with a random non-negative int, so its
        /// upper 32 bits start at zero.
        /// </summary>
        private static long lastSalt = new Random().Next();

        /// <summary>
        /// Both the exact AES key size and the minimum key length this class accepts.
        /// </summary>
        private readonly int keyLength;

        protected PrivacyAES(int keyLength)
        {
            this.keyLength = keyLength;
        }

        public int GetMinimumKeyLength()
        {
            return keyLength;
        }

        public int GetMaximumKeyLength()
        {
            return keyLength;
        }

        public int GetPrivacyParametersLength()
        {
            return 8;
        }

        public int GetEncryptedLength(int length)
        {
            return length;
        }

        public byte[] Encrypt(byte[] data, int offset, int length, byte[] key, int engineBoots, int engineTime,
            out byte[] privacyParameters, ICryptoProvider authProvider)
        {
            // Interlocked gives concurrent calls distinct salts.
            long salt = Interlocked.Increment(ref lastSalt);
            privacyParameters = new byte[8];
            // Writes the salt big-endian, high 32 bits then low 32; WriteInt keeps only the low 32
            // bits of what it is given.
            PrivacyDES.WriteInt(privacyParameters, 0, salt >> 32);
            PrivacyDES.WriteInt(privacyParameters, 4, salt);
            return Cfb(data, offset, length, key, engineBoots, engineTime, privacyParameters, true);
        }

        public byte[] Decrypt(byte[] data, int offset, int length, byte[] key, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            if (privacyParameters.Length != 8)
            {
                throw new CryptographicException("Invalid privacy parameters");
            }
            return Cfb(data, offset, length, key, engineBoots, engineTime, privacyParameters, false);
        }

        /// <summary>
        /// CFB written as ECB of the feedback block: each block is XORed with the encrypted
        /// previous ciphertext block, the IV for the first.
        /// </summary>
        private byte[] Cfb(byte[] data, int offset, int length, byte[] key, int engineBoots, int engineTime, byte[] salt, bool encrypt)
        {
            byte[] feedback = new byte[16];
            // IV bytes 0–3 hold boots, 4–7 hold time, and 8–15 hold the salt, all big-endian.
            PrivacyDES.WriteInt(feedback, 0, engineBoots);
            PrivacyDES.WriteInt(feedback, 4, engineTime);
            salt.CopyTo(feedback, 8);
            byte[] cipherKey = new byte[keyLength];
            // Longer keys are truncated, so a 20-byte SHA-1 key yields a 16-byte AES-128 key.
            Array.Copy(key, cipherKey, keyLength);

            byte[] output = new byte[length];
            byte[] stream = new byte[16];
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                // Only the encryptor is needed, because CFB uses the block cipher's forward
                // direction for decryption too. ECB takes no IV, so null is passed.
                using (ICryptoTransform ecb = aes.CreateEncryptor(cipherKey, null))
                {
                    for (int i = 0; i < length; i += 16)
                    {
                        ecb.TransformBlock(feedback, 0, 16, stream, 0);
                        // The last block may be partial: 40 bytes are handled as blocks of 16, 16
                        // and 8.
                        int count = Math.Min(16, length - i);
                        for (int j = 0; j < count; j++)
                        {
                            output[i + j] = (byte)(data[offset + i + j] ^ stream[j]);
                        }
                        // The feedback is always the ciphertext: the output when encrypting and
                        // the input when decrypting. A partial final copy does not matter because
                        // no block follows it.
                        if (encrypt)
                        {
                            Array.Copy(output, i, feedback, 0, count);
                        }
                        else
                        {
                            Array.Copy(data, offset + i, feedback, 0, count);
                        }
                    }
                }
            }
            return output;
        }

        public bool CanExtendShortKey()
        {
            return true;
        }

        public byte[] ExtendShortKey(byte[] shortKey, byte[] password, byte[] engineId, ICryptoProvider authProvider)
        {
            byte[] key = shortKey;
            while (key.Length < keyLength)
            {
                // Each round appends the hash of everything so far. A 16-byte MD5 key for AES-256
                // becomes 32 bytes after one round, and a 20-byte SHA-1 key becomes 40.
                byte[] hash = authProvider.ComputeHash(key, 0, key.Length);
                byte[] longer = new byte[key.Length + hash.Length];
                key.CopyTo(longer, 0);
                hash.CopyTo(longer, key.Length);
                key = longer;
            }
            return key;
        }

        public byte[] PasswordToKey(byte[] password, byte[] engineId, ICryptoProvider authProvider)
        {
            byte[] key = authProvider.PasswordToKey(password, engineId);
            // The key is extended only when it is short; a longer key is returned as is and cut
            // down in Cfb.
            return key.Length < keyLength ? ExtendShortKey(key, password, engineId, authProvider) : key;
        }
    }

    internal class PrivacyAES128 : PrivacyAES
    {
        public PrivacyAES128() : base(16)
        {
        }
    }

    internal class PrivacyAES192 : PrivacyAES
    {
        public PrivacyAES192() : base(24)
        {
        }
    }

    internal class PrivacyAES256 : PrivacyAES
    {
        public PrivacyAES256() : base(32)
        {
        }
    }
}
