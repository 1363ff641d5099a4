/*
 * Carries a list of channel names for a request to join several channels at once. Each name is
 * written under tag 10 as its own length-delimited entry. MergeFrom(CodedInputStream) appends one
 * entry per tag in wire order. Merging two requests concatenates their lists, and duplicate names
 * are kept.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// JoinMultiChannelRequest of client_proto/TencentIM.proto (package Tencent.IM): repeated string
  /// channels.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class JoinMultiChannelRequest : pb::IMessage<JoinMultiChannelRequest> {
    private static readonly pb::MessageParser<JoinMultiChannelRequest> _parser = new pb::MessageParser<JoinMultiChannelRequest>(() => new JoinMultiChannelRequest());
    /// <summary>
    /// Tag 10 is field 1, length-delimited; the codec writes the tag before each string.
    /// </summary>
    private static readonly pb::FieldCodec<string> _channelsCodec = pb::FieldCodec.ForString(10);
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<JoinMultiChannelRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[2]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public pbc::RepeatedField<string> Channels { get; } = new pbc::RepeatedField<string>();

    public JoinMultiChannelRequest Clone() {
      var copy = new JoinMultiChannelRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(JoinMultiChannelRequest other) {
      if (other == null) {
        return;
      }
      // Appends other's names after this instance's names, so merging ["a"] into ["b"] gives
      // ["b","a"].
      Channels.Add(other.Channels);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Each occurrence of tag 10 adds one name, so the order on the wire becomes the list
          // order.
          case 10: Channels.AddEntriesFrom(input, _channelsCodec); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // An empty list writes nothing, so a request with no channels and no unknown fields
      // serializes to zero bytes.
      Channels.WriteTo(output, _channelsCodec);
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // For the names "x" and "yz" this gives (1+1+1) + (1+1+2) = 7.
      size += Channels.CalculateSize(_channelsCodec);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as JoinMultiChannelRequest);
    }

    public bool Equals(JoinMultiChannelRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Lists are equal only when they hold the same names in the same order.
      return ReferenceEquals(other, this) || Equals(Channels, other.Channels) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // The list hash covers its elements, so reordering the names changes the hash.
      hash ^= Channels.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
