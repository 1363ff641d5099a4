/*
 * Holds a bool chat_result (field 1) and two repeated lists of embedded messages: TextChatMessage
 * entries in field 2 and AudioChatMessage entries in field 3. The static FieldCodec instances
 * carry each list's tag and parser. Parsing, writing and sizing share those codecs, which keeps
 * the three paths in step. The lists are never null, empty lists write nothing, and merges append
 * instead of replacing.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// RoomHistoryMessageFromServerResponse of client_proto/TencentIM.proto (package Tencent.IM): bool
  /// chat_result, repeated TextChatMessage msg_list, repeated AudioChatMessage audio_msg_list.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class RoomHistoryMessageFromServerResponse : pb::IMessage<RoomHistoryMessageFromServerResponse> {
    private static readonly pb::MessageParser<RoomHistoryMessageFromServerResponse> _parser = new pb::MessageParser<RoomHistoryMessageFromServerResponse>(() => new RoomHistoryMessageFromServerResponse());
    /// <summary>
    /// Tag 18 is field 2, wire type 2. The codec writes this tag before each element and parses
    /// elements with TextChatMessage.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<TextChatMessage> _msgListCodec = pb::FieldCodec.ForMessage(18, TextChatMessage.Parser);
    /// <summary>
    /// Tag 26 is field 3, wire type 2, paired with AudioChatMessage.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<AudioChatMessage> _audioMsgListCodec = pb::FieldCodec.ForMessage(26, AudioChatMessage.Parser);
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<RoomHistoryMessageFromServerResponse> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[19]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public bool ChatResult { get; set; }
    /// <summary>
    /// Get-only and set up here, so the list is never null; callers add and remove items instead of
    /// assigning a new list.
    /// </summary>
    public pbc::RepeatedField<TextChatMessage> MsgList { get; } = new pbc::RepeatedField<TextChatMessage>();
    public pbc::RepeatedField<AudioChatMessage> AudioMsgList { get; } = new pbc::RepeatedField<AudioChatMessage>();

    public RoomHistoryMessageFromServerResponse Clone() {
      var copy = new RoomHistoryMessageFromServerResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(RoomHistoryMessageFromServerResponse other) {
      if (other == null) {
        return;
      }
      if (other.ChatResult) ChatResult = true;
      // Appends other's entries after the existing ones: merging a response with 2 messages into
      // one with 3 gives 5, in that order.
      MsgList.Add(other.MsgList);
      AudioMsgList.Add(other.AudioMsgList);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: ChatResult = input.ReadBool(); break;
          // Each tag-18 occurrence carries one element, which AddEntriesFrom parses and appends,
          // so the list order follows the wire order.
          case 18: MsgList.AddEntriesFrom(input, _msgListCodec); break;
          case 26: AudioMsgList.AddEntriesFrom(input, _audioMsgListCodec); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ChatResult) { output.WriteRawTag(8); output.WriteBool(ChatResult); }
      // Writes one tag-and-length-prefixed record per element; an empty list writes nothing.
      MsgList.WriteTo(output, _msgListCodec);
      AudioMsgList.WriteTo(output, _audioMsgListCodec);
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (ChatResult) size += 2;
      // Counts the tag byte, the length prefix and the body of each element, which gives 0 for an
      // empty list.
      size += MsgList.CalculateSize(_msgListCodec);
      size += AudioMsgList.CalculateSize(_audioMsgListCodec);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as RoomHistoryMessageFromServerResponse);
    }

    public bool Equals(RoomHistoryMessageFromServerResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The lists are compared element by element, in order.
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult &&
        Equals(MsgList, other.MsgList) && Equals(AudioMsgList, other.AudioMsgList) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      // The lists are hashed even when empty, unlike the bool, which is skipped at its default.
      hash ^= MsgList.GetHashCode();
      hash ^= AudioMsgList.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
