/*
 * Carries a request with no fields of its own. Reading sends every tag to the unknown-field set,
 * and writing, sizing, equality and hashing depend on that set alone.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ChatProto {
  /// <summary>
  /// CancelRecordAudioRequest of client_proto/yim.proto (package YM.IM), a message without fields.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class CancelRecordAudioRequest : pb::IMessage<CancelRecordAudioRequest> {
    private static readonly pb::MessageParser<CancelRecordAudioRequest> _parser = new pb::MessageParser<CancelRecordAudioRequest>(() => new CancelRecordAudioRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<CancelRecordAudioRequest> Parser { get { return _parser; } }
    /// <summary>
    /// Position 20 in ChatProtoReflection.Descriptor's message types has to be this message's
    /// entry.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor { get { return ChatProtoReflection.Descriptor.MessageTypes[20]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public CancelRecordAudioRequest Clone() {
      var copy = new CancelRecordAudioRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(CancelRecordAudioRequest other) {
      if (other == null) {
        return;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // With no known fields, the switch has only its default arm. Each tag read before ReadTag
      // returns 0 is kept, so fields from a newer definition survive a read and a write.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // An instance that has read no unknown fields has size 0 and writes nothing.
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as CancelRecordAudioRequest);
    }

    public bool Equals(CancelRecordAudioRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Two instances with no unknown fields are equal, since both sets are null.
      return ReferenceEquals(other, this) || Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // The hash is 1 when there are no unknown fields.
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
