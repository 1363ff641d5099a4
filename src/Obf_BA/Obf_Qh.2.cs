/*
 * Handles one protobuf message with no declared fields, so every operation runs through a single
 * unknown-field set. That set is null until something is parsed or merged in. Clone, merging,
 * writing, sizing and equality all pass it along or compare it as it stands.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Obf_BA {
  /// <summary>
  /// Message %d of the Obf_BA schema, nested in Obf_xh, Obf_yh and Obf_gH. Its fields are not in the
  /// code: whatever is read is kept as unknown fields and written back unchanged.
  /// </summary>
  public sealed class Obf_Qh : pb::IMessage<Obf_Qh> {
    private static readonly pb::MessageParser<Obf_Qh> _parser = new pb::MessageParser<Obf_Qh>(() => new Obf_Qh());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<Obf_Qh> Obf_a { get { return _parser; } }
    /// <summary>
    /// Index 0 is the slot Obf_qh fills with this class.
    /// </summary>
    public static pbr::MessageDescriptor Obf_A { get { return Obf_qh.Obf_a.MessageTypes[0]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Obf_A; } }

    public Obf_Qh Clone() {
      var copy = new Obf_Qh();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(Obf_Qh other) {
      if (other == null) {
        return;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // With no known fields, every tag goes to the unknown set, whatever its number.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as Obf_Qh);
    }

    public bool Equals(Obf_Qh other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Two messages that never read anything both hold null and compare equal.
      return ReferenceEquals(other, this) || Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // An empty message hashes to 1.
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
