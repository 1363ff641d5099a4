/*
 * Represents a request to leave all channels; it has no known fields of its own. Every tag read
 * goes into _unknownFields, and WriteTo, CalculateSize, Equals and GetHashCode work only on that
 * set. A fresh instance therefore serializes to zero bytes.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ChatProto {
  /// <summary>
  /// LeaveAllChannelsRequest of client_proto/yim.proto (package YM.IM), a message without fields.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class LeaveAllChannelsRequest : pb::IMessage<LeaveAllChannelsRequest> {
    private static readonly pb::MessageParser<LeaveAllChannelsRequest> _parser = new pb::MessageParser<LeaveAllChannelsRequest>(() => new LeaveAllChannelsRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<LeaveAllChannelsRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return ChatProtoReflection.Descriptor.MessageTypes[6]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public LeaveAllChannelsRequest Clone() {
      var copy = new LeaveAllChannelsRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(LeaveAllChannelsRequest other) {
      if (other == null) {
        return;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Every tag ends up here, so any field a sender includes is kept and written back
          // unchanged by WriteTo.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Writes only the unknown fields, so a fresh request writes nothing.
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as LeaveAllChannelsRequest);
    }

    public bool Equals(LeaveAllChannelsRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Two fresh requests both hold null here, and the static Equals treats two nulls as equal,
      // so fresh requests compare equal.
      return ReferenceEquals(other, this) || Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // A fresh request hashes to 1 ^ 0 = 1.
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
