/*
 * Reads and writes a protobuf message of five strings and one uint64 in fields 1 to 6; several of
 * the other messages shown here nest it as a single value or a list. It is parsed field by field
 * in MergeFrom(CodedInputStream), written by WriteTo in field order and sized by CalculateSize.
 * CalculateSize must agree with WriteTo so that a containing message's length prefix is right.
 * Empty strings and zero count as unset in every method, including the instance merge that Clone
 * relies on.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// TextChatMessage (message 0) of client_proto/TencentIM.proto (package Tencent.IM): string
  /// message_id, string sender_id, string receive_id, uint64 send_time, string content, string
  /// extra_param.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class Obf_iH : pb::IMessage<Obf_iH> {
    private static readonly pb::MessageParser<Obf_iH> _parser = new pb::MessageParser<Obf_iH>(() => new Obf_iH());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_iH> Obf_a { get { return _parser; } }
    public static pbr::MessageDescriptor Obf_A { get { return Obf_HH.Obf_a.MessageTypes[0]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    private string obfB_ = "";
    public string Obf_B { get { return obfB_; } set { obfB_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string obfc_ = "";
    public string Obf_c { get { return obfc_; } set { obfc_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string obfC_ = "";
    public string Obf_C { get { return obfC_; } set { obfC_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    /// <summary>
    /// This is the one 64-bit field. It is read and written as an unsigned varint of 1 to 10 bytes.
    /// </summary>
    public ulong Obf_d { get; set; }
    private string obfD_ = "";
    public string Obf_D { get { return obfD_; } set { obfD_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string obfe_ = "";
    public string Obf_e { get { return obfe_; } set { obfe_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public Obf_iH Clone() {
      var copy = new Obf_iH();
      // Clone builds a fresh instance and merges into it, so only non-empty strings and a non-zero
      // Obf_d are carried over. For this type, that is every value that differs from its default.
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_iH other) {
      if (other == null) {
        return;
      }
      if (other.Obf_B.Length != 0) Obf_B = other.Obf_B;
      if (other.Obf_c.Length != 0) Obf_c = other.Obf_c;
      if (other.Obf_C.Length != 0) Obf_C = other.Obf_C;
      // Zero is skipped, so a merge cannot reset this value to 0.
      if (other.Obf_d != 0) Obf_d = other.Obf_d;
      if (other.Obf_D.Length != 0) Obf_D = other.Obf_D;
      if (other.Obf_e.Length != 0) Obf_e = other.Obf_e;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tag 10 is field 1 with wire type 2 (1 << 3 | 2).
          case 10: Obf_B = input.ReadString(); break;
          case 18: Obf_c = input.ReadString(); break;
          case 26: Obf_C = input.ReadString(); break;
          // Tag 32 is field 4 with wire type 0, the varint form used for the uint64.
          case 32: Obf_d = input.ReadUInt64(); break;
          case 42: Obf_D = input.ReadString(); break;
          case 50: Obf_e = input.ReadString(); break;
          // Unrecognised tags are kept so that WriteTo can emit them again, preserving data that
          // this class does not model.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Obf_B.Length != 0) { output.WriteRawTag(10); output.WriteString(Obf_B); }
      if (Obf_c.Length != 0) { output.WriteRawTag(18); output.WriteString(Obf_c); }
      if (Obf_C.Length != 0) { output.WriteRawTag(26); output.WriteString(Obf_C); }
      if (Obf_d != 0) { output.WriteRawTag(32); output.WriteUInt64(Obf_d); }
      if (Obf_D.Length != 0) { output.WriteRawTag(42); output.WriteString(Obf_D); }
      if (Obf_e.Length != 0) { output.WriteRawTag(50); output.WriteString(Obf_e); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (Obf_B.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_B);
      if (Obf_c.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_c);
      if (Obf_C.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_C);
      // Example: Obf_d = 1 adds 1 tag byte and 1 varint byte, 2 in all, while Obf_d = 300 adds 3.
      if (Obf_d != 0) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Obf_d);
      if (Obf_D.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_D);
      if (Obf_e.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_e);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_iH);
    }

    public bool Equals(Obf_iH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // String fields compare by ordinal value, and unknown fields take part, so differing
      // unrecognised data makes two messages unequal.
      return ReferenceEquals(other, this) || Equals(Obf_B, other.Obf_B) && Equals(Obf_c, other.Obf_c) &&
        Equals(Obf_C, other.Obf_C) && Obf_d == other.Obf_d && Equals(Obf_D, other.Obf_D) &&
        Equals(Obf_e, other.Obf_e) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Obf_B.Length != 0) hash ^= Obf_B.GetHashCode();
      if (Obf_c.Length != 0) hash ^= Obf_c.GetHashCode();
      if (Obf_C.Length != 0) hash ^= Obf_C.GetHashCode();
      // Starting from a seed of 1, each set field is XORed in. Unset fields add nothing, which
      // matches Equals, where default values compare equal.
      if (Obf_d != 0) hash ^= Obf_d.GetHashCode();
      if (Obf_D.Length != 0) hash ^= Obf_D.GetHashCode();
      if (Obf_e.Length != 0) hash ^= Obf_e.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      // Returns the fields as JSON text for logs and debugging, not the wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
