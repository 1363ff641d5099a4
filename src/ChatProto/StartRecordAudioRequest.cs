/*
 * Carries receiver id, chat type, extra parameter and a RecognizeText flag as protobuf fields 1 to
 * 4. Each field is skipped on the wire at its default, so only set fields cost bytes. MergeFrom
 * uses the same test to decide which fields of another message to copy. Parsing runs until ReadTag
 * returns 0. It places the four known tags into properties and everything else into
 * _unknownFields, which WriteTo emits again.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ChatProto {
  /// <summary>
  /// StartRecordAudioRequest of client_proto/yim.proto (package YM.IM): string receive_id, uint32
  /// chat_type, string extra_param, bool recognizeText.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class StartRecordAudioRequest : pb::IMessage<StartRecordAudioRequest> {
    private static readonly pb::MessageParser<StartRecordAudioRequest> _parser = new pb::MessageParser<StartRecordAudioRequest>(() => new StartRecordAudioRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<StartRecordAudioRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return ChatProtoReflection.Descriptor.MessageTypes[16]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    private string receiveId_ = "";
    /// <summary>
    /// CheckNotNull rejects null, and the empty string is the unset value for both string fields.
    /// </summary>
    public string ReceiveId { get { return receiveId_; } set { receiveId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint ChatType { get; set; }
    private string extraParam_ = "";
    public string ExtraParam { get { return extraParam_; } set { extraParam_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    /// <summary>
    /// The flag travels as field 4, varint tag 32, and false cannot be told apart from absent on
    /// the wire.
    /// </summary>
    public bool RecognizeText { get; set; }

    public StartRecordAudioRequest Clone() {
      var copy = new StartRecordAudioRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(StartRecordAudioRequest other) {
      if (other == null) {
        return;
      }
      if (other.ReceiveId.Length != 0) ReceiveId = other.ReceiveId;
      if (other.ChatType != 0) ChatType = other.ChatType;
      if (other.ExtraParam.Length != 0) ExtraParam = other.ExtraParam;
      // Only true propagates, so a merge cannot turn RecognizeText off; assign false directly for
      // that.
      if (other.RecognizeText) RecognizeText = true;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 10: ReceiveId = input.ReadString(); break;
          case 16: ChatType = input.ReadUInt32(); break;
          // Here field 3 is ExtraParam, length-delimited tag 26, and field 4 is the bool at tag
          // 32.
          case 26: ExtraParam = input.ReadString(); break;
          case 32: RecognizeText = input.ReadBool(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ReceiveId.Length != 0) { output.WriteRawTag(10); output.WriteString(ReceiveId); }
      if (ChatType != 0) { output.WriteRawTag(16); output.WriteUInt32(ChatType); }
      if (ExtraParam.Length != 0) { output.WriteRawTag(26); output.WriteString(ExtraParam); }
      if (RecognizeText) { output.WriteRawTag(32); output.WriteBool(RecognizeText); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (ReceiveId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ReceiveId);
      if (ChatType != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChatType);
      if (ExtraParam.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ExtraParam);
      // Example: ReceiveId "u1", ChatType 2, an empty ExtraParam and RecognizeText true give 4 + 2
      // + 2 = 8 bytes.
      if (RecognizeText) size += 2;
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as StartRecordAudioRequest);
    }

    public bool Equals(StartRecordAudioRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // All four fields and the unknown fields must match, and the strings compare by value.
      return ReferenceEquals(other, this) || Equals(ReceiveId, other.ReceiveId) &&
        ChatType == other.ChatType && Equals(ExtraParam, other.ExtraParam) &&
        RecognizeText == other.RecognizeText && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ReceiveId.Length != 0) hash ^= ReceiveId.GetHashCode();
      if (ChatType != 0) hash ^= ChatType.GetHashCode();
      if (ExtraParam.Length != 0) hash ^= ExtraParam.GetHashCode();
      // A false flag is left out of the hash, just as it is left out of the wire form.
      if (RecognizeText) hash ^= RecognizeText.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
