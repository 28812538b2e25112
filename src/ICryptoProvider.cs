/// <summary>
/// Authentication operations for SNMPv3 messages: turning a password and engine ID into a key,
/// producing or checking a message digest, and hashing a range of bytes.
/// </summary>
internal interface ICryptoProvider
{
	byte[] Authenticate(byte[] password, byte[] engineId, byte[] message);

	byte[] Authenticate(byte[] authKey, byte[] message);

	int GetDigestLength();

	bool AuthenticateIncoming(byte[] password, byte[] engineId, byte[] authParameters, SecurityParameters message);

	bool AuthenticateIncoming(byte[] authKey, byte[] authParameters, SecurityParameters message);

	byte[] PasswordToKey(byte[] password, byte[] engineId);

	byte[] ComputeHash(byte[] data, int offset, int count);
}
