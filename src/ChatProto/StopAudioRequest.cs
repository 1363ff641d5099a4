/*
 * Models a message with no fields of its own. Every field read is kept in the unknown-field set
 * and written back unchanged, so the type still round-trips whatever a peer sends. Parsing,
 * merging, writing, sizing, equality and hashing all work on that one set, which stays null until
 * something is parsed or merged in.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ChatProto {
  /// <summary>
  /// StopAudioRequest of client_proto/yim.proto (package YM.IM), a message without fields.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class StopAudioRequest : pb::IMessage<StopAudioRequest> {
    private static readonly pb::MessageParser<StopAudioRequest> _parser = new pb::MessageParser<StopAudioRequest>(() => new StopAudioRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<StopAudioRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return ChatProtoReflection.Descriptor.MessageTypes[24]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public StopAudioRequest Clone() {
      var copy = new StopAudioRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(StopAudioRequest other) {
      if (other == null) {
        return;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // With no known tags, every field goes to the unknown set. The loop ends when ReadTag
          // returns 0 at the end of input.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // With nothing unknown this returns 0 and WriteTo emits no bytes, so a fresh instance
      // serialises to an empty buffer.
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as StopAudioRequest);
    }

    public bool Equals(StopAudioRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Starts at 1, so an instance with no unknown fields hashes to 1. Equal instances have equal
      // unknown sets and therefore the same hash.
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
