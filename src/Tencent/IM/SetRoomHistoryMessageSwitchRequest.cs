/*
 * Holds a list of channel strings and a save flag in Protocol Buffers form. The static
 * _channelsCodec carries tag 10 and is shared by parsing, sizing and writing, so the repeated
 * field is encoded the same way on every path. Channels is a get-only collection that always
 * exists, so callers fill it in place. Merging and parsing never replace it; they only append to
 * it.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// SetRoomHistoryMessageSwitchRequest of client_proto/TencentIM.proto (package Tencent.IM):
  /// repeated string channels, bool save.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class SetRoomHistoryMessageSwitchRequest : pb::IMessage<SetRoomHistoryMessageSwitchRequest> {
    private static readonly pb::MessageParser<SetRoomHistoryMessageSwitchRequest> _parser = new pb::MessageParser<SetRoomHistoryMessageSwitchRequest>(() => new SetRoomHistoryMessageSwitchRequest());
    /// <summary>
    /// This codec handles field 1 as length-delimited strings, and its tag 10 must match the case
    /// in MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::FieldCodec<string> _channelsCodec = pb::FieldCodec.ForString(10);
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<SetRoomHistoryMessageSwitchRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[32]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public pbc::RepeatedField<string> Channels { get; } = new pbc::RepeatedField<string>();
    public bool Save { get; set; }

    public SetRoomHistoryMessageSwitchRequest Clone() {
      var copy = new SetRoomHistoryMessageSwitchRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(SetRoomHistoryMessageSwitchRequest other) {
      if (other == null) {
        return;
      }
      // This appends rather than replaces, so merging ["a"] into ["a","b"] gives three entries,
      // with the duplicate kept.
      Channels.Add(other.Channels);
      if (other.Save) Save = true;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Each tag-10 record adds its string to the end, so the order of the input is kept.
          case 10: Channels.AddEntriesFrom(input, _channelsCodec); break;
          case 16: Save = input.ReadBool(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Nothing is written for an empty list; otherwise one tagged string is written per entry.
      Channels.WriteTo(output, _channelsCodec);
      if (Save) { output.WriteRawTag(16); output.WriteBool(Save); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      size += Channels.CalculateSize(_channelsCodec);
      if (Save) size += 2;
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as SetRoomHistoryMessageSwitchRequest);
    }

    public bool Equals(SetRoomHistoryMessageSwitchRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || Equals(Channels, other.Channels) && Save == other.Save &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // The list is hashed even when empty, since an empty list has its own stable hash. Equals on
      // the lists compares entries in order.
      hash ^= Channels.GetHashCode();
      if (Save) hash ^= Save.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
