/*
 * Wraps a single boolean, ChatResult, as a protobuf message with parse, serialize, merge, clone
 * and value-equality operations. Field 1 is written only when it is true. A false response
 * therefore serializes to zero bytes unless unknown fields were kept from parsing. Parsing stops
 * when ReadTag returns 0 at the end of input. Tags other than 8 go to _unknownFields and are
 * written back after ChatResult.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ChatProto {
  /// <summary>
  /// PlayAudioResponse of client_proto/yim.proto (package YM.IM): bool chat_result.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class PlayAudioResponse : pb::IMessage<PlayAudioResponse> {
    private static readonly pb::MessageParser<PlayAudioResponse> _parser = new pb::MessageParser<PlayAudioResponse>(() => new PlayAudioResponse());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<PlayAudioResponse> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return ChatProtoReflection.Descriptor.MessageTypes[23]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public bool ChatResult { get; set; }

    public PlayAudioResponse Clone() {
      var copy = new PlayAudioResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(PlayAudioResponse other) {
      if (other == null) {
        return;
      }
      // Only true is carried over, so merging a message whose ChatResult is false leaves a true
      // value here unchanged.
      if (other.ChatResult) ChatResult = true;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tag 8 is field 1 as a varint. An explicit false on the wire still assigns false.
          case 8: ChatResult = input.ReadBool(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ChatResult) { output.WriteRawTag(8); output.WriteBool(ChatResult); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // The flag takes two bytes: one tag byte and one byte for the bool varint.
      if (ChatResult) size += 2;
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as PlayAudioResponse);
    }

    public bool Equals(PlayAudioResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // A false value adds nothing, so the hash of a default message depends only on the starting
      // 1 and on any unknown fields.
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
