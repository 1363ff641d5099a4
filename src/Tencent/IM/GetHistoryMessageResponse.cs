/*
 * Holds the reply to a history-message query and moves it between objects and the protobuf wire
 * format. The reply carries a success flag, a target id, a remaining count, lists of text and
 * audio chat messages and a chat type. Parsing goes from the static Parser into
 * MergeFrom(CodedInputStream), which dispatches on each tag. WriteTo and CalculateSize visit the
 * fields in the same order and skip the same values, so the computed size matches the bytes
 * written. Clone, Equals and GetHashCode also cover the retained unknown fields, so data under
 * unrecognized tags survives a round trip and counts in comparisons.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// GetHistoryMessageResponse of client_proto/TencentIM.proto (package Tencent.IM): bool
  /// chat_result, string target_id, uint32 remain_cnt, repeated TextChatMessage msg_list, repeated
  /// AudioChatMessage audio_msg_list, uint32 chat_type.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class GetHistoryMessageResponse : pb::IMessage<GetHistoryMessageResponse> {
    private static readonly pb::MessageParser<GetHistoryMessageResponse> _parser = new pb::MessageParser<GetHistoryMessageResponse>(() => new GetHistoryMessageResponse());
    /// <summary>
    /// Tag 34 is field 4 with wire type 2 (length-delimited), so each TextChatMessage is its own
    /// length-prefixed entry; tag 42 below is field 5 encoded the same way.
    /// </summary>
    private static readonly pb::FieldCodec<TextChatMessage> _msgListCodec = pb::FieldCodec.ForMessage(34, TextChatMessage.Parser);
    private static readonly pb::FieldCodec<AudioChatMessage> _audioMsgListCodec = pb::FieldCodec.ForMessage(42, AudioChatMessage.Parser);
    /// <summary>
    /// Stays null until a tag missing from the switch is read or merged in, which is why every use
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<GetHistoryMessageResponse> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[35]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public bool ChatResult { get; set; }
    private string targetId_ = "";
    /// <summary>
    /// Rejecting null lets MergeFrom, WriteTo, CalculateSize and GetHashCode read TargetId.Length
    /// without a guard.
    /// </summary>
    public string TargetId { get { return targetId_; } set { targetId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint RemainCnt { get; set; }
    public pbc::RepeatedField<TextChatMessage> MsgList { get; } = new pbc::RepeatedField<TextChatMessage>();
    public pbc::RepeatedField<AudioChatMessage> AudioMsgList { get; } = new pbc::RepeatedField<AudioChatMessage>();
    public uint ChatType { get; set; }

    /// <summary>
    /// Makes a deep copy by merging into a fresh instance: lists are appended to empty lists, and
    /// scalars copy only when non-default.
    /// </summary>
    public GetHistoryMessageResponse Clone() {
      var copy = new GetHistoryMessageResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(GetHistoryMessageResponse other) {
      if (other == null) {
        return;
      }
      // A false, empty or zero value in other never overwrites this instance, so a merge cannot
      // reset ChatResult once it is true.
      if (other.ChatResult) ChatResult = true;
      if (other.TargetId.Length != 0) TargetId = other.TargetId;
      if (other.RemainCnt != 0) RemainCnt = other.RemainCnt;
      // Lists are appended, not replaced: merging a response holding 3 messages into one holding 2
      // leaves 5.
      MsgList.Add(other.MsgList);
      AudioMsgList.Add(other.AudioMsgList);
      if (other.ChatType != 0) ChatType = other.ChatType;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; a scalar tag seen twice keeps
      // the last value read.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: ChatResult = input.ReadBool(); break;
          case 18: TargetId = input.ReadString(); break;
          case 24: RemainCnt = input.ReadUInt32(); break;
          case 34: MsgList.AddEntriesFrom(input, _msgListCodec); break;
          case 42: AudioMsgList.AddEntriesFrom(input, _audioMsgListCodec); break;
          case 48: ChatType = input.ReadUInt32(); break;
          // Unrecognized tags are stored rather than dropped, and WriteTo emits them again after
          // the known fields.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ChatResult) { output.WriteRawTag(8); output.WriteBool(ChatResult); }
      if (TargetId.Length != 0) { output.WriteRawTag(18); output.WriteString(TargetId); }
      if (RemainCnt != 0) { output.WriteRawTag(24); output.WriteUInt32(RemainCnt); }
      MsgList.WriteTo(output, _msgListCodec);
      AudioMsgList.WriteTo(output, _audioMsgListCodec);
      if (ChatType != 0) { output.WriteRawTag(48); output.WriteUInt32(ChatType); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // One byte for tag 8 plus one byte for the encoded bool.
      if (ChatResult) size += 2;
      // For TargetId "abc" this adds 1 tag byte plus 1 length byte plus 3 content bytes, 5 in all.
      if (TargetId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(TargetId);
      if (RemainCnt != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(RemainCnt);
      size += MsgList.CalculateSize(_msgListCodec);
      size += AudioMsgList.CalculateSize(_audioMsgListCodec);
      if (ChatType != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChatType);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as GetHistoryMessageResponse);
    }

    public bool Equals(GetHistoryMessageResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // RepeatedField equality compares elements pairwise in order, so equal lists in a different
      // order make the messages unequal.
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult &&
        Equals(TargetId, other.TargetId) && RemainCnt == other.RemainCnt && Equals(MsgList, other.MsgList) &&
        Equals(AudioMsgList, other.AudioMsgList) && ChatType == other.ChatType &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Default values are skipped, so an instance with all defaults and no unknown fields hashes
      // to 1.
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      if (TargetId.Length != 0) hash ^= TargetId.GetHashCode();
      if (RemainCnt != 0) hash ^= RemainCnt.GetHashCode();
      hash ^= MsgList.GetHashCode();
      hash ^= AudioMsgList.GetHashCode();
      if (ChatType != 0) hash ^= ChatType.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
