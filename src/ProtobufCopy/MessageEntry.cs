namespace ProtobufCopy
{
	/// <summary>
	/// One named entry of a message type's options (MessageTypeOptions.Entries).
	/// </summary>
	internal sealed class MessageEntry
	{
	}
}
