/*
 * Holds a bool chat_result (field 1) and a string channel_id (field 2) in protobuf form. false and
 * "" count as absent: they are not written, not merged over existing values and not hashed.
 * WriteTo emits field 1 before field 2 and then the unknown fields, while the parser accepts the
 * tags in any order.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// QuitChannelResponse of client_proto/TencentIM.proto (package Tencent.IM): bool chat_result,
  /// string channel_id.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class QuitChannelResponse : pb::IMessage<QuitChannelResponse> {
    private static readonly pb::MessageParser<QuitChannelResponse> _parser = new pb::MessageParser<QuitChannelResponse>(() => new QuitChannelResponse());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<QuitChannelResponse> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[13]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    /// <summary>
    /// false is the default and is never written.
    /// </summary>
    public bool ChatResult { get; set; }
    private string channelId_ = "";
    public string ChannelId { get { return channelId_; } set { channelId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public QuitChannelResponse Clone() {
      var copy = new QuitChannelResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(QuitChannelResponse other) {
      if (other == null) {
        return;
      }
      // Each field merges on its own: a true flag or a non-empty id in other overwrites, and
      // defaults leave this object as it is. Merging {true, ""} into {false, "c1"} yields {true,
      // "c1"}.
      if (other.ChatResult) ChatResult = true;
      if (other.ChannelId.Length != 0) ChannelId = other.ChannelId;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: ChatResult = input.ReadBool(); break;
          // Tag 18 is field 2, wire type 2: (2 << 3) | 2.
          case 18: ChannelId = input.ReadString(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ChatResult) { output.WriteRawTag(8); output.WriteBool(ChatResult); }
      if (ChannelId.Length != 0) { output.WriteRawTag(18); output.WriteString(ChannelId); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // Tag 8 plus one varint byte for true.
      if (ChatResult) size += 2;
      // Example: ChatResult true and ChannelId "c1" total 2 + (1 + 1 + 2) = 6 bytes.
      if (ChannelId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelId);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as QuitChannelResponse);
    }

    public bool Equals(QuitChannelResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // && binds tighter than ||, so unless the instance is the same, all three comparisons must
      // hold.
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult &&
        Equals(ChannelId, other.ChannelId) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      if (ChannelId.Length != 0) hash ^= ChannelId.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
