/// <summary>
/// Privacy operations for SNMPv3 messages: encrypting and decrypting a byte range with a key plus
/// engine boots and time, reporting key, parameter and output lengths, and deriving or extending
/// keys from a password through an authentication provider.
/// </summary>
internal interface ISnmpSecurityProvider
{
	byte[] Encrypt(byte[] data, int offset, int length, byte[] key, int engineBoots, int engineTime, out byte[] privacyParameters, ICryptoProvider authProvider);

	byte[] Decrypt(byte[] data, int offset, int length, byte[] key, int engineBoots, int engineTime, byte[] privacyParameters);

	int GetMinimumKeyLength();

	int GetMaximumKeyLength();

	int GetPrivacyParametersLength();

	int GetEncryptedLength(int length);

	byte[] ExtendShortKey(byte[] shortKey, byte[] password, byte[] engineId, ICryptoProvider authProvider);

	bool CanExtendShortKey();

	byte[] PasswordToKey(byte[] password, byte[] engineId, ICryptoProvider authProvider);
}
