/*
 * Reads and writes a protobuf message with a flag, a string, two unsigned counters and two
 * repeated lists of nested messages: Obf_iH entries in field 4 and Obf_IH entries in field 5. The
 * two static codecs carry the tags 34 and 42 and the element parsers. Parsing, writing and sizing
 * all share them, so a list entry is tagged the same way on every path. Scalars at their defaults
 * are skipped everywhere, while the lists are always handled and an empty list adds nothing.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// GetHistoryMessageResponse (message 35) of client_proto/TencentIM.proto (package Tencent.IM):
  /// bool chat_result, string target_id, uint32 remain_cnt, repeated TextChatMessage msg_list,
  /// repeated AudioChatMessage audio_msg_list, uint32 chat_type.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class Obf_ZH : pb::IMessage<Obf_ZH> {
    private static readonly pb::MessageParser<Obf_ZH> _parser = new pb::MessageParser<Obf_ZH>(() => new Obf_ZH());
    /// <summary>
    /// Tag 34 is field 4 with wire type 2 (4 &lt;&lt; 3 | 2). Each list entry is written as its own
    /// tagged, length-prefixed element.
    /// </summary>
    private static readonly pb::FieldCodec<Obf_iH> _obfdCodec = pb::FieldCodec.ForMessage(34, Obf_iH.Obf_a);
    private static readonly pb::FieldCodec<Obf_IH> _obfDCodec = pb::FieldCodec.ForMessage(42, Obf_IH.Obf_a);
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_ZH> Obf_a { get { return _parser; } }
    public static pbr::MessageDescriptor Obf_A { get { return Obf_HH.Obf_a.MessageTypes[35]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    public bool Obf_B { get; set; }
    private string obfc_ = "";
    /// <summary>
    /// Assigning null throws. Clear the field by assigning an empty string, which is also how every
    /// method tells that the field is absent.
    /// </summary>
    public string Obf_c { get { return obfc_; } set { obfc_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint Obf_C { get; set; }
    public pbc::RepeatedField<Obf_iH> Obf_d { get; } = new pbc::RepeatedField<Obf_iH>();
    public pbc::RepeatedField<Obf_IH> Obf_D { get; } = new pbc::RepeatedField<Obf_IH>();
    public uint Obf_e { get; set; }

    public Obf_ZH Clone() {
      var copy = new Obf_ZH();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_ZH other) {
      if (other == null) {
        return;
      }
      if (other.Obf_B) Obf_B = true;
      if (other.Obf_c.Length != 0) Obf_c = other.Obf_c;
      if (other.Obf_C != 0) Obf_C = other.Obf_C;
      // Lists are appended to, not replaced, so merging a message holding two entries into one
      // holding three leaves five.
      Obf_d.Add(other.Obf_d);
      Obf_D.Add(other.Obf_D);
      if (other.Obf_e != 0) Obf_e = other.Obf_e;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: Obf_B = input.ReadBool(); break;
          case 18: Obf_c = input.ReadString(); break;
          case 24: Obf_C = input.ReadUInt32(); break;
          // Each tag 34 occurrence appends one more entry, so the order on the wire becomes the
          // order in the list.
          case 34: Obf_d.AddEntriesFrom(input, _obfdCodec); break;
          case 42: Obf_D.AddEntriesFrom(input, _obfDCodec); break;
          // Tag 48 is field 6 as a varint. A repeated occurrence overwrites the earlier value.
          case 48: Obf_e = input.ReadUInt32(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Obf_B) { output.WriteRawTag(8); output.WriteBool(Obf_B); }
      if (Obf_c.Length != 0) { output.WriteRawTag(18); output.WriteString(Obf_c); }
      if (Obf_C != 0) { output.WriteRawTag(24); output.WriteUInt32(Obf_C); }
      Obf_d.WriteTo(output, _obfdCodec);
      Obf_D.WriteTo(output, _obfDCodec);
      if (Obf_e != 0) { output.WriteRawTag(48); output.WriteUInt32(Obf_e); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (Obf_B) size += 2;
      if (Obf_c.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_c);
      // For example, a value of 300 needs a two-byte varint, so this field adds 3 bytes.
      if (Obf_C != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_C);
      size += Obf_d.CalculateSize(_obfdCodec);
      size += Obf_D.CalculateSize(_obfDCodec);
      if (Obf_e != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_e);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_ZH);
    }

    public bool Equals(Obf_ZH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The lists compare element by element in order, and unknown fields take part, so two
      // messages that differ only in unrecognised data are unequal.
      return ReferenceEquals(other, this) || Obf_B == other.Obf_B && Equals(Obf_c, other.Obf_c) &&
        Obf_C == other.Obf_C && Equals(Obf_d, other.Obf_d) && Equals(Obf_D, other.Obf_D) &&
        Obf_e == other.Obf_e && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Obf_B) hash ^= Obf_B.GetHashCode();
      if (Obf_c.Length != 0) hash ^= Obf_c.GetHashCode();
      if (Obf_C != 0) hash ^= Obf_C.GetHashCode();
      hash ^= Obf_d.GetHashCode();
      hash ^= Obf_D.GetHashCode();
      if (Obf_e != 0) hash ^= Obf_e.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
