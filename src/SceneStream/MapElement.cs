/*
 * Holds one streamed map element as a protobuf message of nine repeated fields and moves it to and
 * from the wire format. MergeFrom(CodedInputStream) reads tags until the input ends and sends each
 * one to its list through a codec. WriteTo writes the lists in field order through the same
 * codecs, then any unknown fields. CalculateSize must agree byte for byte with WriteTo, because
 * MapInfo embeds each element behind a length prefix. Merging and cloning append entries rather
 * than replace them.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace SceneStream {
  /// <summary>
  /// One streamed area of MG_SceneStream.proto, per instance: 16 floats of world matrix, mesh and
  /// material paths, 4 floats each of baked and realtime lightmap scale-offset, lightmap indices,
  /// id and range. Repeated numbers are written packed and read packed or not.
  /// </summary>
  public sealed class MapElement : pb::IMessage<MapElement> {
    private static readonly pb::MessageParser<MapElement> _parser = new pb::MessageParser<MapElement>(() => new MapElement());
    /// <summary>
    /// Each codec's tag is the field number times 8 plus the wire type. The float and int codecs
    /// carry wire type 2, so their lists are written packed: 10 is field 1, 34 is field 4 and 50 is
    /// field 6.
    /// </summary>
    private static readonly pb::FieldCodec<float> _matrixCodec = pb::FieldCodec.ForFloat(10);
    private static readonly pb::FieldCodec<string> _meshCodec = pb::FieldCodec.ForString(18);
    private static readonly pb::FieldCodec<string> _materialCodec = pb::FieldCodec.ForString(26);
    private static readonly pb::FieldCodec<float> _lightmapCodec = pb::FieldCodec.ForFloat(34);
    private static readonly pb::FieldCodec<float> _realtimeLightmapCodec = pb::FieldCodec.ForFloat(42);
    private static readonly pb::FieldCodec<int> _lightmapIndexCodec = pb::FieldCodec.ForInt32(50);
    private static readonly pb::FieldCodec<int> _realtimeLightmapIndexCodec = pb::FieldCodec.ForInt32(58);
    private static readonly pb::FieldCodec<int> _idCodec = pb::FieldCodec.ForInt32(66);
    private static readonly pb::FieldCodec<float> _rangeCodec = pb::FieldCodec.ForFloat(74);
    /// <summary>
    /// Fields read with tags this class does not know are kept here and written back after the
    /// known fields, so they survive a read followed by a write.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<MapElement> Parser { get { return _parser; } }
    /// <summary>
    /// Index 0 ties this class to the first message of the schema's descriptor, while MapInfo takes
    /// index 1.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor { get { return SceneStreamReflection.Descriptor.MessageTypes[0]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public pbc::RepeatedField<float> MKWorldMatrix4X4 { get; } = new pbc::RepeatedField<float>();
    public pbc::RepeatedField<string> MKMeshPaths { get; } = new pbc::RepeatedField<string>();
    public pbc::RepeatedField<string> MKMaterialPaths { get; } = new pbc::RepeatedField<string>();
    public pbc::RepeatedField<float> MLightmapScaleOffset { get; } = new pbc::RepeatedField<float>();
    public pbc::RepeatedField<float> MRealtimeLightmapScaleOffset { get; } = new pbc::RepeatedField<float>();
    public pbc::RepeatedField<int> MIlightmapIndex { get; } = new pbc::RepeatedField<int>();
    public pbc::RepeatedField<int> MIrealtimeLightmapIndex { get; } = new pbc::RepeatedField<int>();
    public pbc::RepeatedField<int> MKID { get; } = new pbc::RepeatedField<int>();
    public pbc::RepeatedField<float> MKRange { get; } = new pbc::RepeatedField<float>();

    /// <summary>
    /// Copies by merging into an empty element, so each list of the copy gets the same entries in
    /// the same order.
    /// </summary>
    public MapElement Clone() {
      var copy = new MapElement();
      copy.MergeFrom(this);
      return copy;
    }

    /// <summary>
    /// Appends rather than replaces: merging an element with 16 matrix floats into one that already
    /// holds 16 leaves 32.
    /// </summary>
    public void MergeFrom(MapElement other) {
      if (other == null) {
        return;
      }
      MKWorldMatrix4X4.Add(other.MKWorldMatrix4X4);
      MKMeshPaths.Add(other.MKMeshPaths);
      MKMaterialPaths.Add(other.MKMaterialPaths);
      MLightmapScaleOffset.Add(other.MLightmapScaleOffset);
      MRealtimeLightmapScaleOffset.Add(other.MRealtimeLightmapScaleOffset);
      MIlightmapIndex.Add(other.MIlightmapIndex);
      MIrealtimeLightmapIndex.Add(other.MIrealtimeLightmapIndex);
      MKID.Add(other.MKID);
      MKRange.Add(other.MKRange);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag gives 0 at the end of the input or at the end of the embedded message's length,
      // which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Both tags of a numeric field are accepted. 10 is field 1 as a packed block, and 13 is
          // the same field as one bare 32-bit float, so input from writers that do not pack still
          // parses.
          case 10: case 13: MKWorldMatrix4X4.AddEntriesFrom(input, _matrixCodec); break;
          case 18: MKMeshPaths.AddEntriesFrom(input, _meshCodec); break;
          case 26: MKMaterialPaths.AddEntriesFrom(input, _materialCodec); break;
          case 34: case 37: MLightmapScaleOffset.AddEntriesFrom(input, _lightmapCodec); break;
          case 42: case 45: MRealtimeLightmapScaleOffset.AddEntriesFrom(input, _realtimeLightmapCodec); break;
          // For int fields the bare form is a varint, wire type 0, so 48 is field 6 unpacked and
          // 50 is field 6 packed; 56/58 and 64/66 follow the same pattern.
          case 48: case 50: MIlightmapIndex.AddEntriesFrom(input, _lightmapIndexCodec); break;
          case 56: case 58: MIrealtimeLightmapIndex.AddEntriesFrom(input, _realtimeLightmapIndexCodec); break;
          case 64: case 66: MKID.AddEntriesFrom(input, _idCodec); break;
          case 74: case 77: MKRange.AddEntriesFrom(input, _rangeCodec); break;
          // Any other tag, including a known field arriving with an unexpected wire type, is
          // stored as an unknown field instead of failing.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    /// <summary>
    /// Empty lists write nothing. Strings are written as one tagged entry each, and numbers as one
    /// packed block per field.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      MKWorldMatrix4X4.WriteTo(output, _matrixCodec);
      MKMeshPaths.WriteTo(output, _meshCodec);
      MKMaterialPaths.WriteTo(output, _materialCodec);
      MLightmapScaleOffset.WriteTo(output, _lightmapCodec);
      MRealtimeLightmapScaleOffset.WriteTo(output, _realtimeLightmapCodec);
      MIlightmapIndex.WriteTo(output, _lightmapIndexCodec);
      MIrealtimeLightmapIndex.WriteTo(output, _realtimeLightmapIndexCodec);
      MKID.WriteTo(output, _idCodec);
      MKRange.WriteTo(output, _rangeCodec);
      _unknownFields?.WriteTo(output);
    }

    /// <summary>
    /// Each list's size includes its tag and, for packed lists, the length prefix, so an element
    /// with all lists empty and no unknown fields sizes to 0.
    /// </summary>
    public int CalculateSize() {
      return MKWorldMatrix4X4.CalculateSize(_matrixCodec) + MKMeshPaths.CalculateSize(_meshCodec)
        + MKMaterialPaths.CalculateSize(_materialCodec) + MLightmapScaleOffset.CalculateSize(_lightmapCodec)
        + MRealtimeLightmapScaleOffset.CalculateSize(_realtimeLightmapCodec)
        + MIlightmapIndex.CalculateSize(_lightmapIndexCodec)
        + MIrealtimeLightmapIndex.CalculateSize(_realtimeLightmapIndexCodec) + MKID.CalculateSize(_idCodec)
        + MKRange.CalculateSize(_rangeCodec) + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as MapElement);
    }

    public bool Equals(MapElement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Lists compare element by element and in order, so the same values in a different order
      // count as unequal.
      return ReferenceEquals(other, this) || MKWorldMatrix4X4.Equals(other.MKWorldMatrix4X4)
        && MKMeshPaths.Equals(other.MKMeshPaths) && MKMaterialPaths.Equals(other.MKMaterialPaths)
        && MLightmapScaleOffset.Equals(other.MLightmapScaleOffset)
        && MRealtimeLightmapScaleOffset.Equals(other.MRealtimeLightmapScaleOffset)
        && MIlightmapIndex.Equals(other.MIlightmapIndex) && MIrealtimeLightmapIndex.Equals(other.MIrealtimeLightmapIndex)
        && MKID.Equals(other.MKID) && MKRange.Equals(other.MKRange) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // XOR of the same parts that Equals compares keeps equal messages at equal hashes.
      return MKWorldMatrix4X4.GetHashCode() ^ MKMeshPaths.GetHashCode() ^ MKMaterialPaths.GetHashCode()
        ^ MLightmapScaleOffset.GetHashCode() ^ MRealtimeLightmapScaleOffset.GetHashCode()
        ^ MIlightmapIndex.GetHashCode() ^ MIrealtimeLightmapIndex.GetHashCode() ^ MKID.GetHashCode()
        ^ MKRange.GetHashCode() ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
