/*
 * Wraps one nested Obf_IH as field 1. The nested message stays null until it is set or read.
 * Merging, parsing, writing and sizing all treat null as absent, and otherwise hand the work to
 * Obf_IH's own methods.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_cA {
  /// <summary>
  /// NotifyNewAudioMessage (message 5) of client_proto/TencentIM.proto (package Tencent.IM):
  /// AudioChatMessage msg.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class Obf_KH : pb::IMessage<Obf_KH> {
    private static readonly pb::MessageParser<Obf_KH> _parser = new pb::MessageParser<Obf_KH>(() => new Obf_KH());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_KH> Obf_a { get { return _parser; } }
    public static pbr::MessageDescriptor Obf_A { get { return Obf_HH.Obf_a.MessageTypes[5]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    /// <summary>
    /// Null means the field is absent. An assigned instance is stored as given, not copied.
    /// </summary>
    public Obf_IH Obf_B { get; set; }

    public Obf_KH Clone() {
      var copy = new Obf_KH();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_KH other) {
      if (other == null) {
        return;
      }
      if (other.Obf_B != null) {
        // The target is created only when needed and merged into field by field. Clone therefore
        // gets its own nested instance rather than the same reference.
        if (Obf_B == null) Obf_B = new Obf_IH();
        Obf_B.MergeFrom(other.Obf_B);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 10:
            // A repeated tag 10 merges into the existing nested message rather than replacing it.
            if (Obf_B == null) Obf_B = new Obf_IH();
            input.ReadMessage(Obf_B);
            break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Obf_B != null) { output.WriteRawTag(10); output.WriteMessage(Obf_B); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // ComputeMessageSize adds the nested message's length prefix to its own size: a 20-byte
      // nested message gives 1 + 1 + 20 = 22.
      if (Obf_B != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(Obf_B);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_KH);
    }

    public bool Equals(Obf_KH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Nested messages are compared with Obf_IH.Equals, so two separate instances with the same
      // fields are equal.
      return ReferenceEquals(other, this) || Equals(Obf_B, other.Obf_B) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // The nested message's own hash is XORed in only when it is present.
      if (Obf_B != null) hash ^= Obf_B.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
