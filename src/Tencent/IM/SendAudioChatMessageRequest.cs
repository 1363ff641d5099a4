/*
 * Encodes a send request made of three strings, audio_file (field 1), receive_id (field 2) and
 * extra_param (field 4), plus a uint32 chat_type (field 3). Every field follows the same rule on
 * its own: an empty string or a zero counts as absent. Such a value is not written, sized or
 * hashed, and it never overwrites an existing value on merge. WriteTo emits the fields in
 * field-number order, followed by any preserved unknown fields, and CalculateSize must count
 * exactly those bytes.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// SendAudioChatMessageRequest of client_proto/TencentIM.proto (package Tencent.IM): string
  /// audio_file, string receive_id, uint32 chat_type, string extra_param.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class SendAudioChatMessageRequest : pb::IMessage<SendAudioChatMessageRequest> {
    private static readonly pb::MessageParser<SendAudioChatMessageRequest> _parser = new pb::MessageParser<SendAudioChatMessageRequest>(() => new SendAudioChatMessageRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<SendAudioChatMessageRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[38]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    /// <summary>
    /// All three string fields start as "" and their setters reject null, so the Length checks in
    /// the other methods never dereference null.
    /// </summary>
    private string audioFile_ = "";
    public string AudioFile { get { return audioFile_; } set { audioFile_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string receiveId_ = "";
    public string ReceiveId { get { return receiveId_; } set { receiveId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint ChatType { get; set; }
    private string extraParam_ = "";
    public string ExtraParam { get { return extraParam_; } set { extraParam_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public SendAudioChatMessageRequest Clone() {
      var copy = new SendAudioChatMessageRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(SendAudioChatMessageRequest other) {
      if (other == null) {
        return;
      }
      // A merge copies only the fields that are set on other. For example, merging {ReceiveId =
      // "u1"} into {AudioFile = "a.amr", ChatType = 2} gives an object with all three values.
      if (other.AudioFile.Length != 0) AudioFile = other.AudioFile;
      if (other.ReceiveId.Length != 0) ReceiveId = other.ReceiveId;
      if (other.ChatType != 0) ChatType = other.ChatType;
      if (other.ExtraParam.Length != 0) ExtraParam = other.ExtraParam;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tags are (field << 3) | wire type: 10, 18 and 34 are the length-delimited fields 1, 2
          // and 4, and 24 is varint field 3.
          case 10: AudioFile = input.ReadString(); break;
          case 18: ReceiveId = input.ReadString(); break;
          case 24: ChatType = input.ReadUInt32(); break;
          case 34: ExtraParam = input.ReadString(); break;
          // Tags without a case are kept in _unknownFields and written again by WriteTo.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (AudioFile.Length != 0) { output.WriteRawTag(10); output.WriteString(AudioFile); }
      if (ReceiveId.Length != 0) { output.WriteRawTag(18); output.WriteString(ReceiveId); }
      if (ChatType != 0) { output.WriteRawTag(24); output.WriteUInt32(ChatType); }
      if (ExtraParam.Length != 0) { output.WriteRawTag(34); output.WriteString(ExtraParam); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (AudioFile.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(AudioFile);
      if (ReceiveId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ReceiveId);
      // ChatType 2 costs 1 tag byte plus 1 varint byte; values from 128 to 16383 take 2 varint
      // bytes.
      if (ChatType != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChatType);
      if (ExtraParam.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ExtraParam);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as SendAudioChatMessageRequest);
    }

    public bool Equals(SendAudioChatMessageRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // && binds tighter than ||, so a same-instance check skips comparing the fields.
      return ReferenceEquals(other, this) || Equals(AudioFile, other.AudioFile) &&
        Equals(ReceiveId, other.ReceiveId) && ChatType == other.ChatType &&
        Equals(ExtraParam, other.ExtraParam) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Only fields that are not at their default enter the XOR, which keeps equal objects at
      // equal hashes.
      if (AudioFile.Length != 0) hash ^= AudioFile.GetHashCode();
      if (ReceiveId.Length != 0) hash ^= ReceiveId.GetHashCode();
      if (ChatType != 0) hash ^= ChatType.GetHashCode();
      if (ExtraParam.Length != 0) hash ^= ExtraParam.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
