namespace ProtobufCopy
{
	/// <summary>
	/// The message type MessageTypeOptions reports when none is set.
	/// </summary>
	internal sealed class DefaultMessage
	{
	}
}
