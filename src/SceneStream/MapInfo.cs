/*
 * Holds the scene stream layout as a protobuf message of five scalar fields and a list of
 * MapElement messages. MergeFrom reads tags until the input ends. WriteTo writes each scalar in
 * field order only when it is non-zero, then each element, then any unknown fields. CalculateSize
 * mirrors WriteTo so that the result can be length-prefixed.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace SceneStream {
  /// <summary>
  /// The scene stream layout of MG_SceneStream.proto: map size, cell size (split count), columns
  /// and rows, and one MapElement per cell. Fields at 0 are not written.
  /// </summary>
  public sealed class MapInfo : pb::IMessage<MapInfo> {
    private static readonly pb::MessageParser<MapInfo> _parser = new pb::MessageParser<MapInfo>(() => new MapInfo());
    /// <summary>
    /// Tag 50 is field 6 with wire type 2; each element is written as its own tagged,
    /// length-prefixed message, sized by MapElement.CalculateSize.
    /// </summary>
    private static readonly pb::FieldCodec<MapElement> _elementCodec = pb::FieldCodec.ForMessage(50, MapElement.Parser);
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<MapInfo> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return SceneStreamReflection.Descriptor.MessageTypes[1]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public float MFWidth { get; set; }
    public float MFHeigth { get; set; }
    public int MISplitCount { get; set; }
    public int MICol { get; set; }
    public int MIRow { get; set; }
    public pbc::RepeatedField<MapElement> MKMapElements { get; } = new pbc::RepeatedField<MapElement>();

    public MapInfo Clone() {
      // The scalars are copied directly, the element list goes through RepeatedField.Clone, and
      // the unknown fields get a copy of their own.
      var copy = new MapInfo { MFWidth = MFWidth, MFHeigth = MFHeigth, MISplitCount = MISplitCount, MICol = MICol, MIRow = MIRow };
      copy.MKMapElements.Add(MKMapElements.Clone());
      copy._unknownFields = pb::UnknownFieldSet.Clone(_unknownFields);
      return copy;
    }

    public void MergeFrom(MapInfo other) {
      if (other == null) {
        return;
      }
      // A zero in the other message means unset, so merging never resets a field to 0; merging a
      // width of 0 into a width of 512 keeps 512.
      if (other.MFWidth != 0F) MFWidth = other.MFWidth;
      if (other.MFHeigth != 0F) MFHeigth = other.MFHeigth;
      if (other.MISplitCount != 0) MISplitCount = other.MISplitCount;
      if (other.MICol != 0) MICol = other.MICol;
      if (other.MIRow != 0) MIRow = other.MIRow;
      MKMapElements.Add(other.MKMapElements);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Float tags carry wire type 5, which is four fixed bytes: 13 is field 1 and 21 is field
          // 2. Int tags carry wire type 0, a varint: 24, 32 and 40 are fields 3 to 5.
          case 13: MFWidth = input.ReadFloat(); break;
          case 21: MFHeigth = input.ReadFloat(); break;
          case 24: MISplitCount = input.ReadInt32(); break;
          case 32: MICol = input.ReadInt32(); break;
          case 40: MIRow = input.ReadInt32(); break;
          case 50: MKMapElements.AddEntriesFrom(input, _elementCodec); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Zero is the default, so a zero field is left out and reads back as 0; a message of all
      // zeros with no elements writes nothing.
      if (MFWidth != 0F) { output.WriteRawTag(13); output.WriteFloat(MFWidth); }
      if (MFHeigth != 0F) { output.WriteRawTag(21); output.WriteFloat(MFHeigth); }
      if (MISplitCount != 0) { output.WriteRawTag(24); output.WriteInt32(MISplitCount); }
      if (MICol != 0) { output.WriteRawTag(32); output.WriteInt32(MICol); }
      if (MIRow != 0) { output.WriteRawTag(40); output.WriteInt32(MIRow); }
      MKMapElements.WriteTo(output, _elementCodec);
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      // A non-zero float takes 5 bytes, one tag byte plus four value bytes. An int takes a tag
      // byte plus its varint, so a split count of 4 adds 2 bytes and a negative count adds 11.
      int size = (MFWidth != 0F ? 5 : 0) + (MFHeigth != 0F ? 5 : 0);
      if (MISplitCount != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(MISplitCount);
      if (MICol != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(MICol);
      if (MIRow != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(MIRow);
      size += MKMapElements.CalculateSize(_elementCodec);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as MapInfo);
    }

    public bool Equals(MapInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The floats compare with float.Equals, under which NaN matches NaN, while the ints use ==.
      return ReferenceEquals(other, this) || MFWidth.Equals(other.MFWidth) && MFHeigth.Equals(other.MFHeigth)
        && MISplitCount == other.MISplitCount && MICol == other.MICol && MIRow == other.MIRow
        && MKMapElements.Equals(other.MKMapElements) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // The ints are XORed in directly and the floats through their own hash codes, so equal
      // messages give equal hashes.
      return MFWidth.GetHashCode() ^ MFHeigth.GetHashCode() ^ MISplitCount ^ MICol ^ MIRow
        ^ MKMapElements.GetHashCode() ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
