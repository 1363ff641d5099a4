/*
 * Returns a bool chat_result (field 1) and a uint32 chat_type (field 2) in protobuf form. The
 * defaults, false and 0, are never written, never merged over existing values and leave the hash
 * unchanged. When the parser reads either tag it overwrites that field, and other tags go to an
 * unknown-field set that WriteTo writes back after the known fields.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// SendAudioChatMessageResponse of client_proto/TencentIM.proto (package Tencent.IM): bool
  /// chat_result, uint32 chat_type.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class SendAudioChatMessageResponse : pb::IMessage<SendAudioChatMessageResponse> {
    private static readonly pb::MessageParser<SendAudioChatMessageResponse> _parser = new pb::MessageParser<SendAudioChatMessageResponse>(() => new SendAudioChatMessageResponse());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<SendAudioChatMessageResponse> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[39]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public bool ChatResult { get; set; }
    /// <summary>
    /// 0 also stands for "not set" on the wire.
    /// </summary>
    public uint ChatType { get; set; }

    public SendAudioChatMessageResponse Clone() {
      var copy = new SendAudioChatMessageResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(SendAudioChatMessageResponse other) {
      if (other == null) {
        return;
      }
      // false and 0 in other are treated as absent, so a merge can set ChatResult to true but
      // never back to false.
      if (other.ChatResult) ChatResult = true;
      if (other.ChatType != 0) ChatType = other.ChatType;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: ChatResult = input.ReadBool(); break;
          // Tag 16 is field 2, wire type 0 (varint).
          case 16: ChatType = input.ReadUInt32(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ChatResult) { output.WriteRawTag(8); output.WriteBool(ChatResult); }
      if (ChatType != 0) { output.WriteRawTag(16); output.WriteUInt32(ChatType); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (ChatResult) size += 2;
      // Example: ChatResult true and ChatType 1 total 2 + (1 + 1) = 4 bytes.
      if (ChatType != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChatType);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as SendAudioChatMessageResponse);
    }

    public bool Equals(SendAudioChatMessageResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // && binds tighter than ||, so both fields and the unknown set must match unless the
      // instance is the same.
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult && ChatType == other.ChatType &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // The hash starts at 1 and only fields that are not at their default are XORed in, so a
      // default response with no unknown fields hashes to 1.
      int hash = 1;
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      if (ChatType != 0) hash ^= ChatType.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
