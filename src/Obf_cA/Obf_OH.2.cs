/*
 * Has the same two fields and tags as Obf_NH: a bool in field 1 and a string in field 2. It
 * parses, writes, sizes, compares and hashes them the same way, and keeps unrecognised tags for
 * writing back. Its descriptor is entry 13 of Obf_HH's file.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// QuitChannelResponse (message 13) of client_proto/TencentIM.proto (package Tencent.IM): bool
  /// chat_result, string channel_id.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class Obf_OH : pb::IMessage<Obf_OH> {
    private static readonly pb::MessageParser<Obf_OH> _parser = new pb::MessageParser<Obf_OH>(() => new Obf_OH());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_OH> Obf_a { get { return _parser; } }
    public static pbr::MessageDescriptor Obf_A { get { return Obf_HH.Obf_a.MessageTypes[13]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    public bool Obf_B { get; set; }
    private string obfc_ = "";
    public string Obf_c { get { return obfc_; } set { obfc_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public Obf_OH Clone() {
      var copy = new Obf_OH();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_OH other) {
      if (other == null) {
        return;
      }
      // Values at their default in other are skipped, so a merge can set Obf_B to true but never
      // back to false.
      if (other.Obf_B) Obf_B = true;
      if (other.Obf_c.Length != 0) Obf_c = other.Obf_c;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tag 8 is field 1 as a varint and tag 18 is field 2 as a string. Any other tag is kept
          // in the unknown-field set.
          case 8: Obf_B = input.ReadBool(); break;
          case 18: Obf_c = input.ReadString(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Known fields are written first and unknown fields after them. An all-default message with
      // nothing unknown writes zero bytes.
      if (Obf_B) { output.WriteRawTag(8); output.WriteBool(Obf_B); }
      if (Obf_c.Length != 0) { output.WriteRawTag(18); output.WriteString(Obf_c); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // A true bool costs 2 bytes: the tag and the value.
      if (Obf_B) size += 2;
      // A 5-character ASCII Obf_c adds 1 + 1 + 5 = 7 bytes.
      if (Obf_c.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_c);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_OH);
    }

    public bool Equals(Obf_OH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The string compares by value. The unknown-field sets are compared with the static Equals,
      // so two null sets count as equal.
      return ReferenceEquals(other, this) || Obf_B == other.Obf_B && Equals(Obf_c, other.Obf_c) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Obf_B) hash ^= Obf_B.GetHashCode();
      // Only non-default fields enter the hash, matching Equals.
      if (Obf_c.Length != 0) hash ^= Obf_c.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
