/// <summary>
/// An incoming whole message and the place of its authentication parameters in it, so that the
/// digest is checked over the message with that field zeroed.
/// </summary>
internal class SecurityParameters
{
	public readonly byte[] Message;
	public readonly int AuthParametersOffset;
	public readonly int AuthParametersLength;

	public SecurityParameters(byte[] message, int length, int authParametersOffset, int authParametersLength)
	{
		Message = new byte[length];
		System.Array.Copy(message, Message, length);
		AuthParametersOffset = authParametersOffset;
		AuthParametersLength = authParametersLength;
	}

	/// <summary>
	/// A copy of the message whose authentication parameters are all zero bytes, as they were when
	/// the sender computed the digest.
	/// </summary>
	public byte[] GetMessageWithZeroedAuthParameters()
	{
		byte[] copy = (byte[])Message.Clone();
		System.Array.Clear(copy, AuthParametersOffset, AuthParametersLength);
		return copy;
	}
}
