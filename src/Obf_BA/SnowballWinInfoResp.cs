/*
 * Defines SnowballWinInfoResp, a Google.Protobuf message that holds a string (field 1, LeftTime),
 * three uint fields (Stage, NextPeriodTime, NextPeriodStage) and any unrecognised fields.
 * Serialization runs WriteTo into InternalWriteTo, and parsing runs MergeFrom(CodedInputStream)
 * into InternalMergeFrom; both handle the fields in field-number order. An empty string or a zero
 * counts as unset: it is skipped when writing, sizing, hashing and merging, so CalculateSize must
 * apply the same checks as InternalWriteTo. LeftTime is never null, because it starts as an empty
 * string and its setter rejects null.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Designer generated code

namespace Obf_BA {

  public sealed class SnowballWinInfoResp : pb::IMessage<SnowballWinInfoResp>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser; its factory gives each parse a fresh empty instance to merge into.
    /// </summary>
    static readonly pb::MessageParser<SnowballWinInfoResp> _parser = new pb::MessageParser<SnowballWinInfoResp>(() => new SnowballWinInfoResp());
    /// <summary>
    /// Fields read under unhandled tags. It stays null until one arrives, and every use either
    /// checks for null or passes it to UnknownFieldSet helpers that accept null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<SnowballWinInfoResp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Positional lookup in Obf_qh.Obf_a.MessageTypes; index 32 must match this type's place in
      // that list.
      get { return Obf_qh.Obf_a.MessageTypes[32]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SnowballWinInfoResp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SnowballWinInfoResp(SnowballWinInfoResp other) : this() {
      // All four fields are copied by assignment. Sharing the string reference is harmless because
      // .NET strings are immutable; only the unknown-field set needs Clone.
      leftTime_ = other.leftTime_;
      stage_ = other.stage_;
      nextPeriodTime_ = other.nextPeriodTime_;
      nextPeriodStage_ = other.nextPeriodStage_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SnowballWinInfoResp Clone() {
      return new SnowballWinInfoResp(this);
    }

    /// <summary>Field number for the "leftTime" field.</summary>
    public const int LeftTimeFieldNumber = 1;
    /// <summary>
    /// Starts empty rather than null, so the Length checks in hashing, writing, sizing and merging
    /// never meet a null reference.
    /// </summary>
    private string leftTime_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string LeftTime {
      get { return leftTime_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, which keeps the non-null rule. This
        // also covers values assigned while parsing and merging, since those go through this
        // setter.
        leftTime_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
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

    /// <summary>Field number for the "nextPeriodTime" field.</summary>
    public const int NextPeriodTimeFieldNumber = 3;
    private uint nextPeriodTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint NextPeriodTime {
      get { return nextPeriodTime_; }
      set {
        nextPeriodTime_ = value;
      }
    }

    /// <summary>Field number for the "nextPeriodStage" field.</summary>
    public const int NextPeriodStageFieldNumber = 4;
    private uint nextPeriodStage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint NextPeriodStage {
      get { return nextPeriodStage_; }
      set {
        nextPeriodStage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SnowballWinInfoResp);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(SnowballWinInfoResp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The string == operator compares by value, so two separately parsed but identical strings
      // count as equal.
      if (LeftTime != other.LeftTime) return false;
      if (Stage != other.Stage) return false;
      if (NextPeriodTime != other.NextPeriodTime) return false;
      if (NextPeriodStage != other.NextPeriodStage) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Unset fields are skipped, so an empty message hashes to 1, in line with Equals treating
      // such messages as equal.
      if (LeftTime.Length != 0) hash ^= LeftTime.GetHashCode();
      if (Stage != 0) hash ^= Stage.GetHashCode();
      if (NextPeriodTime != 0) hash ^= NextPeriodTime.GetHashCode();
      if (NextPeriodStage != 0) hash ^= NextPeriodStage.GetHashCode();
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
      if (LeftTime.Length != 0) {
        // Tag 10 is field 1 with length-delimited wire type, (1 << 3) | 2, so WriteString emits a
        // length prefix before the UTF-8 bytes.
        output.WriteRawTag(10);
        output.WriteString(LeftTime);
      }
      if (Stage != 0) {
        // Tag 16 is field 2 as a varint, (2 << 3) | 0.
        output.WriteRawTag(16);
        output.WriteUInt32(Stage);
      }
      if (NextPeriodTime != 0) {
        // Tag 24 is field 3 as a varint, (3 << 3) | 0.
        output.WriteRawTag(24);
        output.WriteUInt32(NextPeriodTime);
      }
      if (NextPeriodStage != 0) {
        // Tag 32 is field 4 as a varint, (4 << 3) | 0.
        output.WriteRawTag(32);
        output.WriteUInt32(NextPeriodStage);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after all known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (LeftTime.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes. For example, "abc"
        // gives 1 + 3 = 4, so with its tag byte the field adds 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(LeftTime);
      }
      if (Stage != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Stage);
      }
      if (NextPeriodTime != 0) {
        // Each uint costs one tag byte plus its varint length. NextPeriodTime = 127 fits one
        // varint byte (2 in total), while 128 needs two (3 in total).
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NextPeriodTime);
      }
      if (NextPeriodStage != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NextPeriodStage);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(SnowballWinInfoResp other) {
      if (other == null) {
        return;
      }
      // Only non-empty or non-zero values overwrite, so a merge cannot clear LeftTime or set a
      // uint back to 0.
      if (other.LeftTime.Length != 0) {
        LeftTime = other.LeftTime;
      }
      if (other.Stage != 0) {
        Stage = other.Stage;
      }
      if (other.NextPeriodTime != 0) {
        NextPeriodTime = other.NextPeriodTime;
      }
      if (other.NextPeriodStage != 0) {
        NextPeriodStage = other.NextPeriodStage;
      }
      // Unknown fields from both messages are combined rather than replaced.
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
      // ReadTag returns 0 at the end of the input, which ends the loop; a repeated field keeps its
      // last value.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any other tag, including a known field number with an unexpected wire type, is kept
            // in _unknownFields instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // ReadString decodes the length-prefixed UTF-8 bytes, and the result passes through
            // the setter's null check.
            LeftTime = input.ReadString();
            break;
          }
          case 16: {
            Stage = input.ReadUInt32();
            break;
          }
          case 24: {
            NextPeriodTime = input.ReadUInt32();
            break;
          }
          case 32: {
            NextPeriodStage = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion
