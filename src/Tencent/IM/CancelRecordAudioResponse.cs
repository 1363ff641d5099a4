/*
 * Carries the single boolean chat_result of a cancel-recording reply to and from protobuf bytes.
 * The reader maps tag 8 to ChatResult and keeps any other tag as an unknown field. WriteTo writes
 * ChatResult only when it is true, so a false value and an absent one look the same on the wire
 * and both read back as false.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// CancelRecordAudioResponse of client_proto/TencentIM.proto (package Tencent.IM): bool
  /// chat_result.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class CancelRecordAudioResponse : pb::IMessage<CancelRecordAudioResponse> {
    private static readonly pb::MessageParser<CancelRecordAudioResponse> _parser = new pb::MessageParser<CancelRecordAudioResponse>(() => new CancelRecordAudioResponse());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<CancelRecordAudioResponse> Parser { get { return _parser; } }
    /// <summary>
    /// Takes the descriptor at position 25 of TencentIMReflection's message list, so this index has
    /// to stay in step with that list.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[25]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public bool ChatResult { get; set; }

    public CancelRecordAudioResponse Clone() {
      var copy = new CancelRecordAudioResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(CancelRecordAudioResponse other) {
      if (other == null) {
        return;
      }
      // A merge can set ChatResult to true but never back to false.
      if (other.ChatResult) ChatResult = true;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tag 8 is field 1 with wire type 0 (varint): 1 times 8 plus 0.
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
      // A true value costs two bytes, the tag byte 8 and the value byte 1, exactly what WriteTo
      // emits.
      if (ChatResult) size += 2;
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as CancelRecordAudioResponse);
    }

    public bool Equals(CancelRecordAudioResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Only a true flag changes the hash, which matches WriteTo and Equals treating false as the
      // default.
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
