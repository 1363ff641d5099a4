/*
 * Holds six values: a 64-bit id, a 32-bit number and four strings. Each one goes to the protobuf
 * wire only when it is non-default. The string properties start empty and reject null, so every
 * Length check in writing, sizing, merging and hashing is safe to call. A zero number or an empty
 * string is treated the same as an unset field.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ChatProto {
  /// <summary>
  /// TextChatMessage of client_proto/yim.proto (package YM.IM): uint64 message_id, string sender_id,
  /// string receive_id, uint32 send_time, string content, string extra_param.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class TextChatMessage : pb::IMessage<TextChatMessage> {
    private static readonly pb::MessageParser<TextChatMessage> _parser = new pb::MessageParser<TextChatMessage>(() => new TextChatMessage());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<TextChatMessage> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return ChatProtoReflection.Descriptor.MessageTypes[0]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    /// <summary>
    /// Written as a varint. An id of 0 is never written, so it cannot be told apart from a missing
    /// id.
    /// </summary>
    public ulong MessageId { get; set; }
    /// <summary>
    /// The backing field starts as an empty string. The setter throws ArgumentNullException on
    /// null, so SenderId is never null.
    /// </summary>
    private string senderId_ = "";
    public string SenderId { get { return senderId_; } set { senderId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string receiveId_ = "";
    public string ReceiveId { get { return receiveId_; } set { receiveId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint SendTime { get; set; }
    private string content_ = "";
    public string Content { get { return content_; } set { content_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string extraParam_ = "";
    public string ExtraParam { get { return extraParam_; } set { extraParam_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public TextChatMessage Clone() {
      var copy = new TextChatMessage();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(TextChatMessage other) {
      if (other == null) {
        return;
      }
      // Each value is copied only if it is non-default in other. Merging therefore cannot clear a
      // field back to 0 or empty, but non-empty values from other do overwrite.
      if (other.MessageId != 0) MessageId = other.MessageId;
      if (other.SenderId.Length != 0) SenderId = other.SenderId;
      if (other.ReceiveId.Length != 0) ReceiveId = other.ReceiveId;
      if (other.SendTime != 0) SendTime = other.SendTime;
      if (other.Content.Length != 0) Content = other.Content;
      if (other.ExtraParam.Length != 0) ExtraParam = other.ExtraParam;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tags are the field number << 3 | wire type. Here 8 and 32 are varints (fields 1 and
          // 4), while 18, 26, 42 and 50 are length-delimited strings (fields 2, 3, 5 and 6). A
          // field that appears twice keeps its last value.
          case 8: MessageId = input.ReadUInt64(); break;
          case 18: SenderId = input.ReadString(); break;
          case 26: ReceiveId = input.ReadString(); break;
          case 32: SendTime = input.ReadUInt32(); break;
          case 42: Content = input.ReadString(); break;
          case 50: ExtraParam = input.ReadString(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Fields go out in field-number order, with unknown fields after them.
      if (MessageId != 0) { output.WriteRawTag(8); output.WriteUInt64(MessageId); }
      if (SenderId.Length != 0) { output.WriteRawTag(18); output.WriteString(SenderId); }
      if (ReceiveId.Length != 0) { output.WriteRawTag(26); output.WriteString(ReceiveId); }
      if (SendTime != 0) { output.WriteRawTag(32); output.WriteUInt32(SendTime); }
      if (Content.Length != 0) { output.WriteRawTag(42); output.WriteString(Content); }
      if (ExtraParam.Length != 0) { output.WriteRawTag(50); output.WriteString(ExtraParam); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // Each present field costs one tag byte plus its value. A SendTime of 300 needs a 2-byte
      // varint, for 3 in total. A SenderId of 'abc' needs 1 length byte plus 3 bytes, for 5.
      if (MessageId != 0) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MessageId);
      if (SenderId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(SenderId);
      if (ReceiveId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ReceiveId);
      if (SendTime != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SendTime);
      if (Content.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Content);
      if (ExtraParam.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ExtraParam);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as TextChatMessage);
    }

    public bool Equals(TextChatMessage other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // After the reference check, every field and the unknown set must match. Strings compare by
      // value.
      return ReferenceEquals(other, this) || MessageId == other.MessageId &&
        Equals(SenderId, other.SenderId) && Equals(ReceiveId, other.ReceiveId) &&
        SendTime == other.SendTime && Equals(Content, other.Content) &&
        Equals(ExtraParam, other.ExtraParam) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Only non-default fields feed the hash, in step with WriteTo skipping defaults. This way a
      // default instance hashes to 1 plus any unknown fields.
      if (MessageId != 0) hash ^= MessageId.GetHashCode();
      if (SenderId.Length != 0) hash ^= SenderId.GetHashCode();
      if (ReceiveId.Length != 0) hash ^= ReceiveId.GetHashCode();
      if (SendTime != 0) hash ^= SendTime.GetHashCode();
      if (Content.Length != 0) hash ^= Content.GetHashCode();
      if (ExtraParam.Length != 0) hash ^= ExtraParam.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
