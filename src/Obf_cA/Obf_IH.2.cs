/*
 * Holds a nine-field message and converts it to and from protobuf bytes field by field. The fields
 * are six strings, a 64-bit and a 32-bit unsigned int, and a bool. Parsing maps each tag to its
 * field and keeps unknown tags for rewriting. WriteTo and CalculateSize follow the same field
 * order and the same presence tests, so they must be changed together. Obf_KH nests this message
 * as its only field.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// AudioChatMessage (message 1) of client_proto/TencentIM.proto (package Tencent.IM): string
  /// message_id, string sender_id, string receive_id, uint64 send_time, string audio_file, string
  /// extra_param, uint32 audio_duration, string recognize_text, bool is_from_server.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class Obf_IH : pb::IMessage<Obf_IH> {
    private static readonly pb::MessageParser<Obf_IH> _parser = new pb::MessageParser<Obf_IH>(() => new Obf_IH());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_IH> Obf_a { get { return _parser; } }
    public static pbr::MessageDescriptor Obf_A { get { return Obf_HH.Obf_a.MessageTypes[1]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    /// <summary>
    /// String fields start as empty strings, never null, so the Length checks below never meet
    /// null.
    /// </summary>
    private string obfB_ = "";
    /// <summary>
    /// CheckNotNull rejects null and keeps that invariant. To clear a field, assign an empty
    /// string.
    /// </summary>
    public string Obf_B { get { return obfB_; } set { obfB_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string obfc_ = "";
    public string Obf_c { get { return obfc_; } set { obfc_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string obfC_ = "";
    public string Obf_C { get { return obfC_; } set { obfC_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public ulong Obf_d { get; set; }
    private string obfD_ = "";
    public string Obf_D { get { return obfD_; } set { obfD_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string obfe_ = "";
    public string Obf_e { get { return obfe_; } set { obfe_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint Obf_E { get; set; }
    private string obff_ = "";
    public string Obf_f { get { return obff_; } set { obff_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public bool Obf_F { get; set; }

    public Obf_IH Clone() {
      var copy = new Obf_IH();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_IH other) {
      if (other == null) {
        return;
      }
      // An empty string in other leaves this field unchanged; only non-empty values overwrite.
      if (other.Obf_B.Length != 0) Obf_B = other.Obf_B;
      if (other.Obf_c.Length != 0) Obf_c = other.Obf_c;
      if (other.Obf_C.Length != 0) Obf_C = other.Obf_C;
      if (other.Obf_d != 0) Obf_d = other.Obf_d;
      if (other.Obf_D.Length != 0) Obf_D = other.Obf_D;
      if (other.Obf_e.Length != 0) Obf_e = other.Obf_e;
      if (other.Obf_E != 0) Obf_E = other.Obf_E;
      if (other.Obf_f.Length != 0) Obf_f = other.Obf_f;
      // A false bool in other never clears a true one here.
      if (other.Obf_F) Obf_F = true;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // A tag is the field number times 8 plus the wire type. So 10 is field 1 as a string, 32
          // is field 4 as a varint, 66 is field 8 as a string and 72 is field 9 as a varint.
          case 10: Obf_B = input.ReadString(); break;
          case 18: Obf_c = input.ReadString(); break;
          case 26: Obf_C = input.ReadString(); break;
          // This is an unsigned varint. A later occurrence of the same tag replaces the earlier
          // value.
          case 32: Obf_d = input.ReadUInt64(); break;
          case 42: Obf_D = input.ReadString(); break;
          case 50: Obf_e = input.ReadString(); break;
          case 56: Obf_E = input.ReadUInt32(); break;
          case 66: Obf_f = input.ReadString(); break;
          case 72: Obf_F = input.ReadBool(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Known fields go out in field-number order, and the unknown fields always come after them.
      if (Obf_B.Length != 0) { output.WriteRawTag(10); output.WriteString(Obf_B); }
      if (Obf_c.Length != 0) { output.WriteRawTag(18); output.WriteString(Obf_c); }
      if (Obf_C.Length != 0) { output.WriteRawTag(26); output.WriteString(Obf_C); }
      if (Obf_d != 0) { output.WriteRawTag(32); output.WriteUInt64(Obf_d); }
      if (Obf_D.Length != 0) { output.WriteRawTag(42); output.WriteString(Obf_D); }
      if (Obf_e.Length != 0) { output.WriteRawTag(50); output.WriteString(Obf_e); }
      if (Obf_E != 0) { output.WriteRawTag(56); output.WriteUInt32(Obf_E); }
      if (Obf_f.Length != 0) { output.WriteRawTag(66); output.WriteString(Obf_f); }
      if (Obf_F) { output.WriteRawTag(72); output.WriteBool(Obf_F); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // Each present field costs one tag byte plus ComputeStringSize, which counts the length
      // prefix and the UTF-8 bytes: "abc" gives 1 + 1 + 3 = 5.
      if (Obf_B.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_B);
      if (Obf_c.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_c);
      if (Obf_C.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_C);
      // An Obf_d of 1,000,000 needs a three-byte varint, so this adds 4.
      if (Obf_d != 0) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Obf_d);
      if (Obf_D.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_D);
      if (Obf_e.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_e);
      if (Obf_E != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_E);
      if (Obf_f.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_f);
      // A true bool is one tag byte and one value byte.
      if (Obf_F) size += 2;
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_IH);
    }

    public bool Equals(Obf_IH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Strings compare by value, and two null unknown-field sets compare equal.
      return ReferenceEquals(other, this) || Equals(Obf_B, other.Obf_B) && Equals(Obf_c, other.Obf_c) &&
        Equals(Obf_C, other.Obf_C) && Obf_d == other.Obf_d && Equals(Obf_D, other.Obf_D) &&
        Equals(Obf_e, other.Obf_e) && Obf_E == other.Obf_E && Equals(Obf_f, other.Obf_f) &&
        Obf_F == other.Obf_F && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Default-valued fields add nothing to the hash, matching Equals, where two defaults compare
      // equal.
      if (Obf_B.Length != 0) hash ^= Obf_B.GetHashCode();
      if (Obf_c.Length != 0) hash ^= Obf_c.GetHashCode();
      if (Obf_C.Length != 0) hash ^= Obf_C.GetHashCode();
      if (Obf_d != 0) hash ^= Obf_d.GetHashCode();
      if (Obf_D.Length != 0) hash ^= Obf_D.GetHashCode();
      if (Obf_e.Length != 0) hash ^= Obf_e.GetHashCode();
      if (Obf_E != 0) hash ^= Obf_E.GetHashCode();
      if (Obf_f.Length != 0) hash ^= Obf_f.GetHashCode();
      if (Obf_F) hash ^= Obf_F.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
