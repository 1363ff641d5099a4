/*
 * Reads and writes a reply with two fields: field 1 is a bool and field 2 an unsigned int, both
 * varints. Any other tag read goes into the unknown-field set and is written back after the two
 * known fields. Its descriptor is entry 37 of Obf_HH's file.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// DeleteHistoryMessageResponse (message 37) of client_proto/TencentIM.proto (package Tencent.IM):
  /// bool chat_result, uint32 chat_type.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class Obf_Ai : pb::IMessage<Obf_Ai> {
    private static readonly pb::MessageParser<Obf_Ai> _parser = new pb::MessageParser<Obf_Ai>(() => new Obf_Ai());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_Ai> Obf_a { get { return _parser; } }
    public static pbr::MessageDescriptor Obf_A { get { return Obf_HH.Obf_a.MessageTypes[37]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    public bool Obf_B { get; set; }
    public uint Obf_c { get; set; }

    public Obf_Ai Clone() {
      var copy = new Obf_Ai();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_Ai other) {
      if (other == null) {
        return;
      }
      // Merging copies only values that differ from the default, so a false or 0 in other never
      // clears this message's value.
      if (other.Obf_B) Obf_B = true;
      if (other.Obf_c != 0) Obf_c = other.Obf_c;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // A tag is the field number times 8 plus the wire type. Tag 8 is field 1 as a varint and
          // tag 16 is field 2 as a varint. A repeated tag overwrites the earlier value.
          case 8: Obf_B = input.ReadBool(); break;
          case 16: Obf_c = input.ReadUInt32(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Obf_B) { output.WriteRawTag(8); output.WriteBool(Obf_B); }
      if (Obf_c != 0) { output.WriteRawTag(16); output.WriteUInt32(Obf_c); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // A true bool takes one tag byte and one value byte.
      if (Obf_B) size += 2;
      // One tag byte plus the varint length: Obf_c = 300 needs two varint bytes, so this adds 3.
      if (Obf_c != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_c);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_Ai);
    }

    public bool Equals(Obf_Ai other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // A null unknown-field set equals another null set, so two freshly parsed replies with the
      // same values are equal.
      return ReferenceEquals(other, this) || Obf_B == other.Obf_B && Obf_c == other.Obf_c &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Fields at their default add nothing to the hash, which keeps the hash consistent with
      // Equals.
      if (Obf_B) hash ^= Obf_B.GetHashCode();
      if (Obf_c != 0) hash ^= Obf_c.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
