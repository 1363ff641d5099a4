/*
 * Defines SnowballWinInfoReq, a Google.Protobuf message that holds a bool in field 1, a uint in
 * field 2, and any fields it does not recognise. Callers create it through the constructor or
 * Parser. WriteTo serializes it by routing into InternalWriteTo, and MergeFrom(CodedInputStream)
 * parses it by routing into InternalMergeFrom. Fields at their default value (false or 0) are not
 * written, sized or hashed, so CalculateSize and InternalWriteTo must test the same conditions for
 * the byte count to match. Unrecognised fields are kept in _unknownFields so they survive a
 * parse-and-write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Designer generated code

namespace Obf_BA {

  public sealed class SnowballWinInfoReq : pb::IMessage<SnowballWinInfoReq>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser; its factory gives each parse a fresh empty instance to merge into.
    /// </summary>
    static readonly pb::MessageParser<SnowballWinInfoReq> _parser = new pb::MessageParser<SnowballWinInfoReq>(() => new SnowballWinInfoReq());
    /// <summary>
    /// Holds fields read under tags this type does not handle. It stays null until one is seen, and
    /// every member that uses it either checks for null or passes it to UnknownFieldSet helpers
    /// that accept null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<SnowballWinInfoReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is looked up by position in Obf_qh.Obf_a.MessageTypes, so index 33 must
      // match this type's place in that list.
      get { return Obf_qh.Obf_a.MessageTypes[33]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SnowballWinInfoReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SnowballWinInfoReq(SnowballWinInfoReq other) : this() {
      // Both fields are value types, so plain assignment gives an independent copy; only the
      // unknown-field set needs Clone.
      ifConnectedspend_ = other.ifConnectedspend_;
      stage_ = other.stage_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SnowballWinInfoReq Clone() {
      return new SnowballWinInfoReq(this);
    }

    /// <summary>Field number for the "ifConnectedspend" field.</summary>
    public const int IfConnectedspendFieldNumber = 1;
    /// <summary>
    /// Defaults to false, and false is never put on the wire.
    /// </summary>
    private bool ifConnectedspend_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool IfConnectedspend {
      get { return ifConnectedspend_; }
      set {
        ifConnectedspend_ = value;
      }
    }

    /// <summary>Field number for the "stage" field.</summary>
    public const int StageFieldNumber = 2;
    private uint stage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint Stage {
      get { return stage_; }
      set {
        stage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SnowballWinInfoReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(SnowballWinInfoReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same-instance shortcut; otherwise the fields are compared one by one, and the unknown
      // fields must match too.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (IfConnectedspend != other.IfConnectedspend) return false;
      if (Stage != other.Stage) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Default-valued fields are skipped, so an empty message hashes to 1. This stays consistent
      // with Equals, because equal messages skip the same fields.
      if (IfConnectedspend != false) hash ^= IfConnectedspend.GetHashCode();
      if (Stage != 0) hash ^= Stage.GetHashCode();
      if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (IfConnectedspend != false) {
        // Tag 8 is field 1 with varint wire type, (1 << 3) | 0.
        output.WriteRawTag(8);
        output.WriteBool(IfConnectedspend);
      }
      if (Stage != 0) {
        // Tag 16 is field 2 with varint wire type, (2 << 3) | 0.
        output.WriteRawTag(16);
        output.WriteUInt32(Stage);
      }
      // Unknown fields are written after the known ones.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (IfConnectedspend != false) {
        // One byte for tag 8 and one byte for the bool varint.
        size += 1 + 1;
      }
      if (Stage != 0) {
        // One tag byte plus the varint length. For example, Stage = 300 encodes as two varint
        // bytes, so the field adds 3 in all.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Stage);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(SnowballWinInfoReq other) {
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can never reset IfConnectedspend to false or
      // Stage to 0 on this instance.
      if (other.IfConnectedspend != false) {
        IfConnectedspend = other.IfConnectedspend;
      }
      if (other.Stage != 0) {
        Stage = other.Stage;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag yields 0 at the end of the input, which ends the loop; if a field appears more
      // than once, the later value overwrites the earlier one.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag other than 8 or 16 is kept in _unknownFields rather than dropped, including
            // a known field number sent with a different wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            IfConnectedspend = input.ReadBool();
            break;
          }
          case 16: {
            Stage = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion
