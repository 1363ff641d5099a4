/*
 * Holds a protobuf message with one boolean field, number 1, sent as a varint under tag 8. Parsing
 * enters through Parser or MergeFrom(CodedInputStream), which hand off to InternalMergeFrom.
 * Writing enters through WriteTo, which hands off to InternalWriteTo, and CalculateSize must give
 * the same byte count that InternalWriteTo emits. Fields the switch does not know are kept in
 * _unknownFields, so they survive a parse-and-write round trip and also count in equality and
 * hashing. False is the default and is never written, so a fresh instance with no unknown fields
 * serializes to zero bytes.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Obf_cA {

  public sealed class Obf_VH : pb::IMessage<Obf_VH>
      , pb::IBufferMessage
      
  {

    /// <summary>
    /// Collects fields read from the wire that InternalMergeFrom has no case for. It stays null
    /// until the first such field arrives, which is why every method checks for null before using
    /// it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<Obf_VH> Parser { get { return _parser; } }

    /// <summary>
    /// Shared parser whose factory gives each parse a new, empty instance to merge bytes into.
    /// </summary>
    private static readonly pb::MessageParser<Obf_VH> _parser = new pb::MessageParser<Obf_VH>(() => new Obf_VH());
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position in Obf_HH's message list, so this index and that
      // list's order must stay in step.
      get { return Obf_HH.Descriptor.MessageTypes[27]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Obf_VH() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Obf_VH(Obf_VH other) : this() {
      isSync_ = other.isSync_;
      // Unknown fields go through UnknownFieldSet.Clone instead of being assigned by reference,
      // and a null set stays null.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Obf_VH Clone() {
      return new Obf_VH(this);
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
      return Equals(other as Obf_VH);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Obf_VH other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (IsSync != other.IsSync) return false;
      // Two messages with the same flag are still unequal when their retained unknown fields
      // differ.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Leaving out the default false keeps the hash at 1 for an empty message, in line with
      // serialization treating false as absent.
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
        // Tag 8 is field number 1 shifted left three bits, combined with wire type 0 (varint): 1
        // << 3 | 0 = 8.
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
        // One byte for tag 8 and one for the bool varint, so a true flag costs exactly 2 bytes and
        // false costs none.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Obf_VH other) {
      if (other == null) {
        return;
      }
      // Only true overwrites, so merging can set the flag but can never clear it.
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
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Low three bits equal to 4 mean the end-group wire type. Returning here hands control back
      // to an enclosing group's parser.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag other than 8 is stored here instead of failing the parse. This includes
            // field 1 sent with a different wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // A field 1 that appears more than once overwrites the earlier value, so the last
            // occurrence in the input wins.
            IsSync = input.ReadBool();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
