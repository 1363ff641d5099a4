/*
 * Reads and writes a protobuf message holding one string in field 1, tag 10. An empty string is
 * the unset state. WriteTo then emits nothing beyond any unknown fields, and CalculateSize returns
 * only their size. A merge from such an instance leaves the target's string unchanged.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// JoinChannelRequest (message 10) of client_proto/TencentIM.proto (package Tencent.IM): string
  /// channel_id.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class Obf_nH : pb::IMessage<Obf_nH> {
    private static readonly pb::MessageParser<Obf_nH> _parser = new pb::MessageParser<Obf_nH>(() => new Obf_nH());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_nH> Obf_a { get { return _parser; } }
    public static pbr::MessageDescriptor Obf_A { get { return Obf_HH.Obf_a.MessageTypes[10]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    private string obfB_ = "";
    /// <summary>
    /// Assigning null throws; assign an empty string to clear the value.
    /// </summary>
    public string Obf_B { get { return obfB_; } set { obfB_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public Obf_nH Clone() {
      var copy = new Obf_nH();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_nH other) {
      if (other == null) {
        return;
      }
      if (other.Obf_B.Length != 0) Obf_B = other.Obf_B;
      // Unknown fields from the source are added to this instance's set rather than replacing it.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // A later tag 10 replaces the earlier string, so the last occurrence on the wire wins.
          case 10: Obf_B = input.ReadString(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Obf_B.Length != 0) { output.WriteRawTag(10); output.WriteString(Obf_B); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // Example: a 10-character ASCII value takes 1 tag byte, 1 length byte and 10 data bytes, 12
      // in all.
      if (Obf_B.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_B);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_nH);
    }

    public bool Equals(Obf_nH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || Equals(Obf_B, other.Obf_B) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // When the string is empty, the hash is the seed 1 XORed with the unknown-field hash.
      if (Obf_B.Length != 0) hash ^= Obf_B.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
