/*
 * Reads and writes a model's surface mask as protobuf messages, where a SurfaceMaskData carries a
 * list of MaskNodeData. Parsing walks the tags from a CodedInputStream, fills the known fields and
 * keeps any others as unknown fields. Writing emits non-default fields in field-number order, then
 * the unknown ones, and CalculateSize mirrors WriteTo case for case. MapProtoReflection builds the
 * shared file descriptor on first use, and each class's Descriptor picks its message out of it by
 * position, so the order in which messages are added there must stay as it is.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace MapProto {
  /// <summary>
  /// One node of a model's surface mask: its cell in the mask, whether it has a height and can be
  /// walked on, its grid level and its height (hundredths). Fields 1-6: x, z, b_height_valid,
  /// b_walk_able, grid_level, height; fields at their defaults are not written.
  /// </summary>
  public sealed class MaskNodeData : pb::IMessage<MaskNodeData> {
    /// <summary>
    /// The parser makes a fresh MaskNodeData for each parse through this factory and fills it
    /// through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<MaskNodeData> _parser = new pb::MessageParser<MaskNodeData>(() => new MaskNodeData());
    /// <summary>
    /// Null until a field with a tag this class does not know is read or merged; from then on
    /// WriteTo writes those fields back after the known ones.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<MaskNodeData> Parser { get { return _parser; } }
    /// <summary>
    /// Position 0 holds because MaskNodeData is the first message added in
    /// MapProtoReflection.Descriptor.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor { get { return MapProtoReflection.Descriptor.MessageTypes[0]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public int X { get; set; }
    public int Z { get; set; }
    public bool BHeightValid { get; set; }
    public bool BWalkAble { get; set; }
    public int GridLevel { get; set; }
    public int Height { get; set; }

    public MaskNodeData Clone() {
      var copy = new MaskNodeData();
      // Merging into an empty message copies every non-default value, so the copy ends with the
      // same field values.
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(MaskNodeData other) {
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so merging a message whose X is 0 leaves this X as it
      // was, and a merge can turn the bool fields on but never off.
      if (other.X != 0) X = other.X;
      if (other.Z != 0) Z = other.Z;
      if (other.BHeightValid) BHeightValid = true;
      if (other.BWalkAble) BWalkAble = true;
      if (other.GridLevel != 0) GridLevel = other.GridLevel;
      if (other.Height != 0) Height = other.Height;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag gives 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // A tag is the field number shifted left three bits plus the wire type: 8 is field 1 as
          // a varint (1<<3|0) and 48 is field 6; if a field comes twice, the last value read wins.
          case 8: X = input.ReadInt32(); break;
          case 16: Z = input.ReadInt32(); break;
          case 24: BHeightValid = input.ReadBool(); break;
          case 32: BWalkAble = input.ReadBool(); break;
          case 40: GridLevel = input.ReadInt32(); break;
          case 48: Height = input.ReadInt32(); break;
          // Other field numbers, and known numbers with another wire type, are kept rather than
          // dropped.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Zero and false are skipped because a reader restores them as defaults anyway.
      if (X != 0) { output.WriteRawTag(8); output.WriteInt32(X); }
      if (Z != 0) { output.WriteRawTag(16); output.WriteInt32(Z); }
      if (BHeightValid) { output.WriteRawTag(24); output.WriteBool(true); }
      if (BWalkAble) { output.WriteRawTag(32); output.WriteBool(true); }
      if (GridLevel != 0) { output.WriteRawTag(40); output.WriteInt32(GridLevel); }
      if (Height != 0) { output.WriteRawTag(48); output.WriteInt32(Height); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // Each field costs one tag byte plus its varint: X = 300 needs two varint bytes, so 3 in
      // all; a negative int32 is written as a 10-byte varint.
      if (X != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(X);
      if (Z != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(Z);
      // A bool costs its tag byte plus one value byte.
      if (BHeightValid) size += 2;
      if (BWalkAble) size += 2;
      if (GridLevel != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(GridLevel);
      if (Height != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(Height);
      // Must count exactly the fields WriteTo writes, under the same conditions.
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as MaskNodeData);
    }

    public bool Equals(MaskNodeData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Unknown fields take part in equality, so two nodes with the same six values can still
      // differ.
      return ReferenceEquals(other, this) || (X == other.X && Z == other.Z && BHeightValid == other.BHeightValid && BWalkAble == other.BWalkAble
        && GridLevel == other.GridLevel && Height == other.Height && Equals(_unknownFields, other._unknownFields));
    }

    public override int GetHashCode() {
      // The hash leaves out the unknown fields; messages that are equal still hash alike, because
      // equality checks these values too.
      return System.HashCode.Combine(X, Z, BHeightValid, BWalkAble, GridLevel, Height);
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }

  /// <summary>
  /// A model's surface mask: its size in cells, the centre its nodes turn about, and the nodes.
  /// Fields 1-5: x_length, z_length, center_x, center_z, node_datas.
  /// </summary>
  public sealed class SurfaceMaskData : pb::IMessage<SurfaceMaskData> {
    private static readonly pb::MessageParser<SurfaceMaskData> _parser = new pb::MessageParser<SurfaceMaskData>(() => new SurfaceMaskData());
    /// <summary>
    /// 42 is field 5 with wire type 2, so each node is written as a length-prefixed MaskNodeData.
    /// </summary>
    private static readonly pb::FieldCodec<MaskNodeData> _repeated_nodeDatas_codec = pb::FieldCodec.ForMessage(42, MaskNodeData.Parser);
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// The list is never replaced; NodeDatas hands out this same list for callers to fill.
    /// </summary>
    private readonly pb::Collections.RepeatedField<MaskNodeData> nodeDatas_ = new pb::Collections.RepeatedField<MaskNodeData>();

    public static pb::MessageParser<SurfaceMaskData> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return MapProtoReflection.Descriptor.MessageTypes[1]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public int XLength { get; set; }
    public int ZLength { get; set; }
    public float CenterX { get; set; }
    public float CenterZ { get; set; }
    public pb::Collections.RepeatedField<MaskNodeData> NodeDatas { get { return nodeDatas_; } }

    public SurfaceMaskData Clone() {
      var copy = new SurfaceMaskData();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(SurfaceMaskData other) {
      if (other == null) {
        return;
      }
      if (other.XLength != 0) XLength = other.XLength;
      if (other.ZLength != 0) ZLength = other.ZLength;
      if (other.CenterX != 0f) CenterX = other.CenterX;
      if (other.CenterZ != 0f) CenterZ = other.CenterZ;
      // Nodes of other are appended after this message's own nodes, not merged by position.
      nodeDatas_.Add(other.nodeDatas_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: XLength = input.ReadInt32(); break;
          case 16: ZLength = input.ReadInt32(); break;
          // 29 and 37 are fields 3 and 4 with wire type 5, a fixed 4-byte float.
          case 29: CenterX = input.ReadFloat(); break;
          case 37: CenterZ = input.ReadFloat(); break;
          // Appends, so nodes spread over several runs in the stream collect in the order read.
          case 42: nodeDatas_.AddEntriesFrom(input, _repeated_nodeDatas_codec); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (XLength != 0) { output.WriteRawTag(8); output.WriteInt32(XLength); }
      if (ZLength != 0) { output.WriteRawTag(16); output.WriteInt32(ZLength); }
      // -0f compares equal to 0f, so a negative-zero centre is not written and reads back as 0.
      if (CenterX != 0f) { output.WriteRawTag(29); output.WriteFloat(CenterX); }
      if (CenterZ != 0f) { output.WriteRawTag(37); output.WriteFloat(CenterZ); }
      nodeDatas_.WriteTo(output, _repeated_nodeDatas_codec);
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (XLength != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(XLength);
      if (ZLength != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(ZLength);
      // A float costs its tag byte plus four value bytes.
      if (CenterX != 0f) size += 5;
      if (CenterZ != 0f) size += 5;
      size += nodeDatas_.CalculateSize(_repeated_nodeDatas_codec);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as SurfaceMaskData);
    }

    public bool Equals(SurfaceMaskData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || (XLength == other.XLength && ZLength == other.ZLength && CenterX == other.CenterX
        && CenterZ == other.CenterZ && nodeDatas_.Equals(other.nodeDatas_) && Equals(_unknownFields, other._unknownFields));
    }

    public override int GetHashCode() {
      return System.HashCode.Combine(XLength, ZLength, CenterX, CenterZ, nodeDatas_.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }

  /// <summary>
  /// The descriptor of map_proto.proto (package MapProto), built from its two messages.
  /// </summary>
  public static class MapProtoReflection {
    private static pbr::FileDescriptor descriptor;

    public static pbr::FileDescriptor Descriptor {
      get {
        // Built once, on the first read, and then kept for every later access.
        if (descriptor == null) {
          var file = new pbr::FileDescriptorProto { Name = "map_proto.proto", Package = "MapProto", Syntax = "proto3" };
          // SurfaceMaskData's Descriptor uses MessageTypes[1], which depends on MaskNodeData being
          // added here first.
          file.MessageType.Add(Message("MaskNodeData", ("x", 1, pbr::FieldDescriptorProto.Types.Type.Int32), ("z", 2, pbr::FieldDescriptorProto.Types.Type.Int32),
            ("b_height_valid", 3, pbr::FieldDescriptorProto.Types.Type.Bool), ("b_walk_able", 4, pbr::FieldDescriptorProto.Types.Type.Bool),
            ("grid_level", 5, pbr::FieldDescriptorProto.Types.Type.Int32), ("height", 6, pbr::FieldDescriptorProto.Types.Type.Int32)));
          var mask = Message("SurfaceMaskData", ("x_length", 1, pbr::FieldDescriptorProto.Types.Type.Int32), ("z_length", 2, pbr::FieldDescriptorProto.Types.Type.Int32),
            ("center_x", 3, pbr::FieldDescriptorProto.Types.Type.Float), ("center_z", 4, pbr::FieldDescriptorProto.Types.Type.Float));
          // Added by hand because Message labels every field Optional and gives none a message
          // type; the leading dot makes the type name fully qualified.
          mask.Field.Add(new pbr::FieldDescriptorProto { Name = "node_datas", JsonName = "nodeDatas", Number = 5, Label = pbr::FieldDescriptorProto.Types.Label.Repeated,
            Type = pbr::FieldDescriptorProto.Types.Type.Message, TypeName = ".MapProto.MaskNodeData" });
          file.MessageType.Add(mask);
          // The property-name arrays bind fields to properties by position, so "X" pairs with x
          // (1) and "NodeDatas" with node_datas (5); reordering one side without the other breaks
          // the binding.
          descriptor = pbr::FileDescriptor.FromGeneratedCode(pb::MessageExtensions.ToByteArray(file), new pbr::FileDescriptor[0],
            new pbr::GeneratedClrTypeInfo(null, null, new[] {
              new pbr::GeneratedClrTypeInfo(typeof(MaskNodeData), MaskNodeData.Parser, new[] { "X", "Z", "BHeightValid", "BWalkAble", "GridLevel", "Height" }, null, null, null, null),
              new pbr::GeneratedClrTypeInfo(typeof(SurfaceMaskData), SurfaceMaskData.Parser, new[] { "XLength", "ZLength", "CenterX", "CenterZ", "NodeDatas" }, null, null, null, null),
            }));
        }
        return descriptor;
      }
    }

    // snake_case to the camelCase JSON name: b_height_valid gives bHeightValid.
    private static string JsonName(string name) {
      var parts = name.Split('_');
      for (int i = 1; i < parts.Length; i++) {
        // Each part after the first needs at least one character: a name with "__" or a trailing
        // "_" makes parts[i][0] throw.
        parts[i] = char.ToUpperInvariant(parts[i][0]) + parts[i].Substring(1);
      }
      return string.Concat(parts);
    }

    private static pbr::DescriptorProto Message(string name, params (string name, int number, pbr::FieldDescriptorProto.Types.Type type)[] fields) {
      var message = new pbr::DescriptorProto { Name = name };
      foreach (var f in fields) {
        // Optional here marks a plain singular proto3 field; the number and type are used as
        // given.
        message.Field.Add(new pbr::FieldDescriptorProto { Name = f.name, JsonName = JsonName(f.name), Number = f.number,
          Label = pbr::FieldDescriptorProto.Types.Label.Optional, Type = f.type });
      }
      return message;
    }
  }
}
