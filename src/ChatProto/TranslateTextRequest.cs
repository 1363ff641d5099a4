/*
 * Carries a string and two unsigned codes over the protobuf wire format: Text as field 1, DestCode
 * as field 2 and SrcCode as field 3. Empty text and zero codes count as unset, so they are never
 * written or hashed, and an object merge does not copy them. Parsing reads fields in any order and
 * keeps the last value seen for each.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ChatProto {
  /// <summary>
  /// TranslateTextRequest of client_proto/yim.proto (package YM.IM): string text, uint32 dest_code,
  /// uint32 src_code.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class TranslateTextRequest : pb::IMessage<TranslateTextRequest> {
    private static readonly pb::MessageParser<TranslateTextRequest> _parser = new pb::MessageParser<TranslateTextRequest>(() => new TranslateTextRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<TranslateTextRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return ChatProtoReflection.Descriptor.MessageTypes[26]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    private string text_ = "";
    /// <summary>
    /// Throws ArgumentNullException on null, so Text stays a non-null string starting at empty.
    /// </summary>
    public string Text { get { return text_; } set { text_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    /// <summary>
    /// DestCode and SrcCode are plain uints with 0 meaning unset. The code enforces no range on
    /// them.
    /// </summary>
    public uint DestCode { get; set; }
    public uint SrcCode { get; set; }

    public TranslateTextRequest Clone() {
      var copy = new TranslateTextRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(TranslateTextRequest other) {
      if (other == null) {
        return;
      }
      // Only a non-empty Text and non-zero codes overwrite this instance's values. Zero or empty
      // values in other leave the current values in place.
      if (other.Text.Length != 0) Text = other.Text;
      if (other.DestCode != 0) DestCode = other.DestCode;
      if (other.SrcCode != 0) SrcCode = other.SrcCode;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tag 10 is field 1 as a length-delimited string. Tags 16 and 24 are fields 2 and 3 as
          // varints.
          case 10: Text = input.ReadString(); break;
          case 16: DestCode = input.ReadUInt32(); break;
          case 24: SrcCode = input.ReadUInt32(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Text.Length != 0) { output.WriteRawTag(10); output.WriteString(Text); }
      if (DestCode != 0) { output.WriteRawTag(16); output.WriteUInt32(DestCode); }
      if (SrcCode != 0) { output.WriteRawTag(24); output.WriteUInt32(SrcCode); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (Text.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Text);
      // ComputeUInt32Size is the varint length: 1 byte up to 127 and 2 bytes up to 16383. A
      // DestCode of 200 therefore adds 1 + 2 = 3.
      if (DestCode != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DestCode);
      if (SrcCode != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SrcCode);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as TranslateTextRequest);
    }

    public bool Equals(TranslateTextRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Text compares by value. Both codes and the unknown sets must also match.
      return ReferenceEquals(other, this) || Equals(Text, other.Text) && DestCode == other.DestCode &&
        SrcCode == other.SrcCode && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Text.Length != 0) hash ^= Text.GetHashCode();
      // Zero codes do not change the hash, matching WriteTo leaving them out.
      if (DestCode != 0) hash ^= DestCode.GetHashCode();
      if (SrcCode != 0) hash ^= SrcCode.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
