/*
 * Reads and writes a protobuf message with three strings in fields 1, 2 and 4 and a uint32 in
 * field 3. Values come in through MergeFrom(CodedInputStream), or from another instance through
 * MergeFrom(Obf_bi), and go out through WriteTo. CalculateSize must match WriteTo's byte count
 * exactly so that an enclosing message can write a correct length prefix. Empty strings and zero
 * are the unset state: they are not written, not hashed and not copied by a merge.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// SendAudioChatMessageRequest (message 38) of client_proto/TencentIM.proto (package Tencent.IM):
  /// string audio_file, string receive_id, uint32 chat_type, string extra_param.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class Obf_bi : pb::IMessage<Obf_bi> {
    private static readonly pb::MessageParser<Obf_bi> _parser = new pb::MessageParser<Obf_bi>(() => new Obf_bi());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_bi> Obf_a { get { return _parser; } }
    public static pbr::MessageDescriptor Obf_A { get { return Obf_HH.Obf_a.MessageTypes[38]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    private string obfB_ = "";
    /// <summary>
    /// The setter rejects null with an exception, so the getter always yields a string and callers
    /// can test Length without a null check.
    /// </summary>
    public string Obf_B { get { return obfB_; } set { obfB_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string obfc_ = "";
    public string Obf_c { get { return obfc_; } set { obfc_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint Obf_C { get; set; }
    private string obfd_ = "";
    public string Obf_d { get { return obfd_; } set { obfd_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public Obf_bi Clone() {
      var copy = new Obf_bi();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_bi other) {
      if (other == null) {
        return;
      }
      // An empty source string leaves the current value in place, so a merge cannot clear a string
      // field.
      if (other.Obf_B.Length != 0) Obf_B = other.Obf_B;
      if (other.Obf_c.Length != 0) Obf_c = other.Obf_c;
      if (other.Obf_C != 0) Obf_C = other.Obf_C;
      if (other.Obf_d.Length != 0) Obf_d = other.Obf_d;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // A later occurrence of tag 10 replaces the earlier string; the strings are not
          // concatenated.
          case 10: Obf_B = input.ReadString(); break;
          case 18: Obf_c = input.ReadString(); break;
          case 24: Obf_C = input.ReadUInt32(); break;
          // Tag 34 is field 4 with the length-delimited wire type (4 << 3 | 2).
          case 34: Obf_d = input.ReadString(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Fields are written in ascending field number, the same order in which CalculateSize counts
      // them.
      if (Obf_B.Length != 0) { output.WriteRawTag(10); output.WriteString(Obf_B); }
      if (Obf_c.Length != 0) { output.WriteRawTag(18); output.WriteString(Obf_c); }
      if (Obf_C != 0) { output.WriteRawTag(24); output.WriteUInt32(Obf_C); }
      if (Obf_d.Length != 0) { output.WriteRawTag(34); output.WriteString(Obf_d); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (Obf_B.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_B);
      if (Obf_c.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_c);
      if (Obf_C != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_C);
      // Each present field costs one tag byte, because every field number here is below 16.
      if (Obf_d.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_d);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_bi);
    }

    public bool Equals(Obf_bi other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || Equals(Obf_B, other.Obf_B) && Equals(Obf_c, other.Obf_c) &&
        Obf_C == other.Obf_C && Equals(Obf_d, other.Obf_d) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // The hash is the XOR of the set fields, seeded with 1. An empty string or zero contributes
      // nothing, so two messages that are equal under Equals hash alike.
      if (Obf_B.Length != 0) hash ^= Obf_B.GetHashCode();
      if (Obf_c.Length != 0) hash ^= Obf_c.GetHashCode();
      if (Obf_C != 0) hash ^= Obf_C.GetHashCode();
      if (Obf_d.Length != 0) hash ^= Obf_d.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
