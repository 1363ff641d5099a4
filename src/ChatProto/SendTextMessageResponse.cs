/*
 * Returns the outcome of sending a text message: a result flag and an optional nested
 * TextChatMessage. Unlike the bool, Msg uses null to mean absent, and every method checks for null
 * before touching the nested message. Both merging and parsing fold data into an existing Msg
 * instead of replacing it. When no Msg is present, they first create an empty TextChatMessage.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ChatProto {
  /// <summary>
  /// Message SendTextChatMessageResponse of client_proto/yim.proto (package YM.IM): bool chat_result,
  /// TextChatMessage msg.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class SendTextMessageResponse : pb::IMessage<SendTextMessageResponse> {
    private static readonly pb::MessageParser<SendTextMessageResponse> _parser = new pb::MessageParser<SendTextMessageResponse>(() => new SendTextMessageResponse());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<SendTextMessageResponse> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return ChatProtoReflection.Descriptor.MessageTypes[13]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public bool ChatResult { get; set; }
    /// <summary>
    /// Null means the field is absent. Any non-null Msg is written, even one whose own fields are
    /// all defaults.
    /// </summary>
    public TextChatMessage Msg { get; set; }

    public SendTextMessageResponse Clone() {
      var copy = new SendTextMessageResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(SendTextMessageResponse other) {
      if (other == null) {
        return;
      }
      if (other.ChatResult) ChatResult = true;
      if (other.Msg != null) {
        // Creating a new instance before merging keeps this message from sharing the source's Msg
        // object, so Clone also ends up with its own nested message.
        if (Msg == null) Msg = new TextChatMessage();
        Msg.MergeFrom(other.Msg);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: ChatResult = input.ReadBool(); break;
          case 18:
            // A second occurrence of tag 18 merges into the Msg read earlier rather than replacing
            // it.
            if (Msg == null) Msg = new TextChatMessage();
            input.ReadMessage(Msg);
            break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ChatResult) { output.WriteRawTag(8); output.WriteBool(ChatResult); }
      if (Msg != null) { output.WriteRawTag(18); output.WriteMessage(Msg); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (ChatResult) size += 2;
      // The size is one tag byte plus ComputeMessageSize, which covers the nested message's length
      // prefix and its bytes.
      if (Msg != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(Msg);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as SendTextMessageResponse);
    }

    public bool Equals(SendTextMessageResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Msg is compared through Equals, so two responses with separate but equal nested messages
      // are equal. Null equals only null.
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult && Equals(Msg, other.Msg) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      if (Msg != null) hash ^= Msg.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
