/*
 * Holds a protobuf message of one string and four uint32 fields and converts it to and from the
 * binary wire format. MergeFrom(CodedInputStream) assigns each field by tag and stores
 * unrecognised tags in _unknownFields. CalculateSize and WriteTo walk the fields in the same order
 * with the same default checks, so the computed size matches the bytes written only while both
 * keep identical conditions. Equals, GetHashCode and the merge from another message test defaults
 * the same way.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// GetHistoryMessageRequest (message 34) of client_proto/TencentIM.proto (package Tencent.IM):
  /// string target_id, uint32 chat_type, uint32 start_message_id, uint32 count, uint32 direction.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class Obf_zH : pb::IMessage<Obf_zH> {
    private static readonly pb::MessageParser<Obf_zH> _parser = new pb::MessageParser<Obf_zH>(() => new Obf_zH());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_zH> Obf_a { get { return _parser; } }
    public static pbr::MessageDescriptor Obf_A { get { return Obf_HH.Obf_a.MessageTypes[34]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    private string obfB_ = "";
    /// <summary>
    /// CheckNotNull rejects null, so the Length tests elsewhere can read the string without a null
    /// guard.
    /// </summary>
    public string Obf_B { get { return obfB_; } set { obfB_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint Obf_c { get; set; }
    public uint Obf_C { get; set; }
    public uint Obf_d { get; set; }
    public uint Obf_D { get; set; }

    public Obf_zH Clone() {
      var copy = new Obf_zH();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_zH other) {
      if (other == null) {
        return;
      }
      if (other.Obf_B.Length != 0) Obf_B = other.Obf_B;
      // Zero is the default and is never copied, so a merge cannot set a field back to 0.
      if (other.Obf_c != 0) Obf_c = other.Obf_c;
      if (other.Obf_C != 0) Obf_C = other.Obf_C;
      if (other.Obf_d != 0) Obf_d = other.Obf_d;
      if (other.Obf_D != 0) Obf_D = other.Obf_D;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Tags 16, 24, 32 and 40 are fields 2 to 5 as varints (field<<3 | 0); for example 40 =
        // 5<<3. A field that arrives twice keeps its last value.
        switch (tag) {
          case 10: Obf_B = input.ReadString(); break;
          case 16: Obf_c = input.ReadUInt32(); break;
          case 24: Obf_C = input.ReadUInt32(); break;
          case 32: Obf_d = input.ReadUInt32(); break;
          case 40: Obf_D = input.ReadUInt32(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Obf_B.Length != 0) { output.WriteRawTag(10); output.WriteString(Obf_B); }
      if (Obf_c != 0) { output.WriteRawTag(16); output.WriteUInt32(Obf_c); }
      if (Obf_C != 0) { output.WriteRawTag(24); output.WriteUInt32(Obf_C); }
      if (Obf_d != 0) { output.WriteRawTag(32); output.WriteUInt32(Obf_d); }
      if (Obf_D != 0) { output.WriteRawTag(40); output.WriteUInt32(Obf_D); }
      // Unknown fields are written last, after the known fields in field-number order.
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (Obf_B.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_B);
      // Each uint32 costs one tag byte plus a varint of 1 to 5 bytes. 127 takes 1 byte and 128
      // takes 2, so a value of 300 adds 1 + 2 = 3.
      if (Obf_c != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_c);
      if (Obf_C != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_C);
      if (Obf_d != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_d);
      if (Obf_D != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_D);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_zH);
    }

    public bool Equals(Obf_zH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || Equals(Obf_B, other.Obf_B) && Obf_c == other.Obf_c &&
        Obf_C == other.Obf_C && Obf_d == other.Obf_d && Obf_D == other.Obf_D &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // Starting at 1 and XOR-ing only the non-default fields keeps the hash consistent with
      // Equals, since default fields compare equal there.
      int hash = 1;
      if (Obf_B.Length != 0) hash ^= Obf_B.GetHashCode();
      if (Obf_c != 0) hash ^= Obf_c.GetHashCode();
      if (Obf_C != 0) hash ^= Obf_C.GetHashCode();
      if (Obf_d != 0) hash ^= Obf_d.GetHashCode();
      if (Obf_D != 0) hash ^= Obf_D.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
