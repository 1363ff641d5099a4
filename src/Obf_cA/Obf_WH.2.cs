/*
 * Holds a protobuf message with the same wire layout as Obf_VH: one boolean at field 1, tag 8,
 * plus retained unknown fields. It is a separate type with its own descriptor entry, so Obf_VH and
 * Obf_WH instances never compare equal. Bytes written by one still parse into the other with the
 * flag intact. Reads go from Parser or MergeFrom(CodedInputStream) into InternalMergeFrom. Writes
 * go from WriteTo into InternalWriteTo, whose output length CalculateSize must match. An instance
 * whose flag is false and that has no unknown fields writes nothing.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Obf_cA {

  public sealed class Obf_WH : pb::IMessage<Obf_WH>
      , pb::IBufferMessage
      
  {

    /// <summary>
    /// Null until a field with no matching case is parsed or merged in. Null means there are no
    /// extra bytes to write or size.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<Obf_WH> Parser { get { return _parser; } }

    /// <summary>
    /// The static parser builds a fresh instance per parse through this factory.
    /// </summary>
    private static readonly pb::MessageParser<Obf_WH> _parser = new pb::MessageParser<Obf_WH>(() => new Obf_WH());
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 29 in Obf_HH's message list. Reordering that list without updating this number would
      // give the wrong descriptor.
      get { return Obf_HH.Descriptor.MessageTypes[29]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Obf_WH() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Obf_WH(Obf_WH other) : this() {
      // A bool copies by value, so the two instances' flags change independently after
      // construction.
      isSync_ = other.isSync_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Obf_WH Clone() {
      return new Obf_WH(this);
    }

    /// <summary>Field number for the "isSync" field.</summary>
    public const int IsSyncFieldNumber = 1;
    private bool isSync_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsSync {
      get { return isSync_; }
      set {
        isSync_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as Obf_WH);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Obf_WH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (IsSync != other.IsSync) return false;
      // Equality also requires matching unknown fields. A message that kept an unrecognized field
      // differs from one that did not.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Adding nothing for false means an empty instance hashes to 1.
      if (IsSync != false) hash ^= IsSync.GetHashCode();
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
      if (IsSync != false) {
        // Writes the wire tag byte for field 1, varint (8), then the bool as a one-byte varint.
        output.WriteRawTag(8);
        output.WriteBool(IsSync);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (IsSync != false) {
        // Tag byte plus value byte, so a true flag adds 2 to the size.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Obf_WH other) {
      if (other == null) {
        return;
      }
      // False in the source is treated as absent and leaves this flag as it was.
      if (other.IsSync != false) {
        IsSync = other.IsSync;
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
      // An end-group tag stops this message's parse without consuming more input.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Fields this message does not declare are kept as raw data so they can be written
            // back out unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // A later occurrence of field 1 replaces an earlier one.
            IsSync = input.ReadBool();
            break;
          }
        }
      }
    }
  }
}
#endregion Designer generated code
