/*
 * Holds a protobuf message with three fields: a string Name at field 1, and unsigned integers
 * PackId and ModelId at fields 2 and 3. InternalWriteTo writes only the fields that differ from
 * their defaults, in field-number order, followed by any retained unknown fields. CalculateSize
 * must return exactly the byte count of that output. InternalMergeFrom reads tags until the input
 * ends and routes each one to its field or to _unknownFields. MergeFrom(Obf_xH) copies only the
 * source's non-default fields. So merging can change a value but cannot reset one to empty or
 * zero.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Obf_cA {

  public sealed class Obf_xH : pb::IMessage<Obf_xH>
      , pb::IBufferMessage
      
  {

    /// <summary>
    /// Holds any field the parser does not map to Name, PackId or ModelId, such as a higher field
    /// number. It stays null until one appears.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<Obf_xH> Parser { get { return _parser; } }

    /// <summary>
    /// Each parse starts from a new instance with Name empty and both ids zero.
    /// </summary>
    private static readonly pb::MessageParser<Obf_xH> _parser = new pb::MessageParser<Obf_xH>(() => new Obf_xH());
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 30 in Obf_HH's message list, which must match that list's order.
      get { return Obf_HH.Descriptor.MessageTypes[30]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Obf_xH() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Obf_xH(Obf_xH other) : this() {
      // All three values are copied directly. A string is immutable, so sharing it between the two
      // instances is harmless.
      name_ = other.name_;
      packId_ = other.packId_;
      modelId_ = other.modelId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Obf_xH Clone() {
      return new Obf_xH(this);
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 1;
    /// <summary>
    /// Starting at "" and rejecting null in the setter guarantees that the Name.Length checks below
    /// never see null.
    /// </summary>
    private string name_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Name {
      get { return name_; }
      set {
        // Assigning null throws instead of storing it, which keeps the non-null rule for every
        // reader of Name.
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "packId" field.</summary>
    public const int PackIdFieldNumber = 2;
    private uint packId_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint PackId {
      get { return packId_; }
      set {
        packId_ = value;
      }
    }

    /// <summary>Field number for the "modelId" field.</summary>
    public const int ModelIdFieldNumber = 3;
    private uint modelId_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ModelId {
      get { return modelId_; }
      set {
        modelId_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as Obf_xH);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Obf_xH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String != here compares characters ordinally, so names that differ only in case are
      // unequal.
      if (Name != other.Name) return false;
      if (PackId != other.PackId) return false;
      if (ModelId != other.ModelId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Defaults add nothing, so an instance with all fields at default and no unknown fields
      // hashes to 1.
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (PackId != 0) hash ^= PackId.GetHashCode();
      if (ModelId != 0) hash ^= ModelId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Name.Length != 0) {
        // Tag 10 is field 1 with wire type 2 (length-delimited): 1 << 3 | 2 = 10. It is followed
        // by a length prefix and the UTF-8 bytes.
        output.WriteRawTag(10);
        output.WriteString(Name);
      }
      if (PackId != 0) {
        // Tag 16 is field 2 with wire type 0 (varint): 2 << 3 | 0 = 16.
        output.WriteRawTag(16);
        output.WriteUInt32(PackId);
      }
      if (ModelId != 0) {
        // Tag 24 is field 3 with wire type 0: 3 << 3 | 0 = 24.
        output.WriteRawTag(24);
        output.WriteUInt32(ModelId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Name.Length != 0) {
        // One tag byte plus the length prefix and UTF-8 bytes. For example, Name "abc" gives 1 +
        // (1 + 3) = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (PackId != 0) {
        // One tag byte plus the varint length. For example, PackId 300 needs two varint bytes,
        // giving 3, while values up to 127 give 2.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(PackId);
      }
      if (ModelId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ModelId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Obf_xH other) {
      if (other == null) {
        return;
      }
      // Only a non-empty source name overwrites, so an empty one leaves this Name unchanged. The
      // ids below follow the same rule with zero.
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.PackId != 0) {
        PackId = other.PackId;
      }
      if (other.ModelId != 0) {
        ModelId = other.ModelId;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unmatched tags are kept as raw fields, including fields 1 to 3 sent under an
            // unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Reads a length prefix and then that many bytes, decoded as UTF-8. A repeated field 1
            // replaces the earlier name.
            Name = input.ReadString();
            break;
          }
          case 16: {
            // Reads a varint into a uint. A later occurrence of field 2 overwrites an earlier one.
            PackId = input.ReadUInt32();
            break;
          }
          case 24: {
            ModelId = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
