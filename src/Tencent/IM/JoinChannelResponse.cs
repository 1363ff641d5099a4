/*
 * Carries a success flag and a channel id as a protobuf message. MergeFrom(CodedInputStream) reads
 * the flag from tag 8 and the id from tag 18. WriteTo emits them in that order and only when they
 * are set. CalculateSize counts exactly those bytes plus any unknown fields, and Clone, Equals and
 * GetHashCode cover the same three pieces of state.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// JoinChannelResponse of client_proto/TencentIM.proto (package Tencent.IM): bool chat_result,
  /// string channel_id.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class JoinChannelResponse : pb::IMessage<JoinChannelResponse> {
    private static readonly pb::MessageParser<JoinChannelResponse> _parser = new pb::MessageParser<JoinChannelResponse>(() => new JoinChannelResponse());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<JoinChannelResponse> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[11]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public bool ChatResult { get; set; }
    private string channelId_ = "";
    /// <summary>
    /// Null is rejected here so the Length checks below never see null.
    /// </summary>
    public string ChannelId { get { return channelId_; } set { channelId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public JoinChannelResponse Clone() {
      var copy = new JoinChannelResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(JoinChannelResponse other) {
      if (other == null) {
        return;
      }
      // Only a true flag is copied; a false flag in other leaves this value as it is.
      if (other.ChatResult) ChatResult = true;
      // A non-empty id in other replaces this id outright rather than being combined with it.
      if (other.ChannelId.Length != 0) ChannelId = other.ChannelId;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: ChatResult = input.ReadBool(); break;
          // Tag 18 is field 2, length-delimited; a repeated tag keeps the last string read.
          case 18: ChannelId = input.ReadString(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Field 1 is written before field 2, the order in which CalculateSize also counts them.
      if (ChatResult) { output.WriteRawTag(8); output.WriteBool(ChatResult); }
      if (ChannelId.Length != 0) { output.WriteRawTag(18); output.WriteString(ChannelId); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // A true flag costs 2 bytes, the tag and the value.
      if (ChatResult) size += 2;
      // For the id "ab" this adds 1 + 1 + 2 = 4 bytes.
      if (ChannelId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelId);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as JoinChannelResponse);
    }

    public bool Equals(JoinChannelResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The flag, the id and the unknown fields must all match for two responses to be equal.
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult &&
        Equals(ChannelId, other.ChannelId) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      // Only non-default fields are mixed in, matching the fields that WriteTo emits.
      if (ChannelId.Length != 0) hash ^= ChannelId.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
