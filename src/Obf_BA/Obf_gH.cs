/*
 * Holds a message made of bool forceDismiss_ (field 1), string roomId_ (2), uint32 userId_ (3), a
 * repeated list roomUsers_ of Obf_Qh (4), a repeated list roomIdAll_ of Obf_rh (5) and uint32
 * common_ (6), and converts it to and from the protobuf wire format. Parsing runs from
 * MergeFrom(CodedInputStream) into InternalMergeFrom, and writing runs from WriteTo into
 * InternalWriteTo, with CalculateSize required to count exactly what InternalWriteTo writes.
 * Single fields left at false, zero or empty are omitted on write and ignored on merge. The two
 * lists are written entry by entry and are appended to when merging.
 */
using System;
using System.Buffers;
using System.Diagnostics;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Obf_BA {
    public sealed partial class Obf_gH : pb::IMessage<Obf_gH>, pb::IBufferMessage {
        /// <summary>
        /// Null until some tag that matches no field here is read or merged in; it is kept so that
        /// data is written back out after the known fields.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Field numbers are forceDismiss_ 1, roomId_ 2, userId_ 3, roomUsers_ 4, roomIdAll_ 5 and
        /// common_ 6. The literal tags in the read and write methods derive from them as number
        /// &lt;&lt; 3 | wire type.
        /// </summary>
        public const int Obf_HAb = 1;
        private bool forceDismiss_;
        public const int Obf_IAb = 2;
        public const int Obf_JAb = 3;
        private uint userId_;
        public const int Obf_KAb = 4;
        /// <summary>
        /// Codec for list field 4: tag 34 is 4 &lt;&lt; 3 | 2, length-delimited, and each element
        /// is read with Obf_Qh's parser. Every element is written with its own tag and length
        /// prefix, so an empty list writes nothing.
        /// </summary>
        private static readonly pb::FieldCodec<global::Obf_BA.Obf_Qh> _repeated_roomUsers_codec = pb::FieldCodec.ForMessage(34, global::Obf_BA.Obf_Qh.Obf_a);
        /// <summary>
        /// Readonly and exposed only through the Obf_d getter, so callers can add to or clear the
        /// list but cannot replace it or set it to null.
        /// </summary>
        private readonly pbc::RepeatedField<global::Obf_BA.Obf_Qh> roomUsers_ = new pbc::RepeatedField<global::Obf_BA.Obf_Qh>();
        public const int Obf_mAb = 5;
        /// <summary>
        /// Codec for list field 5, with tag 42 (5 &lt;&lt; 3 | 2) and elements parsed by Obf_rh's
        /// parser.
        /// </summary>
        private static readonly pb::FieldCodec<global::Obf_BA.Obf_rh> _repeated_roomIdAll_codec = pb::FieldCodec.ForMessage(42, global::Obf_BA.Obf_rh.Obf_a);
        private readonly pbc::RepeatedField<global::Obf_BA.Obf_rh> roomIdAll_ = new pbc::RepeatedField<global::Obf_BA.Obf_rh>();
        public const int Obf_NAb = 6;
        private uint common_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pb::MessageParser<Obf_gH> Obf_a { get { return _parser; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pbr::MessageDescriptor Obf_A {
            // This is position 31 in the MessageTypes of Obf_qh.Obf_a, and it must match this
            // message's place there for ToString to describe the right fields.
            get { return global::Obf_BA.Obf_qh.Obf_a.MessageTypes[31]; }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Obf_A; }
        }
        private static readonly pb::MessageParser<Obf_gH> _parser = new pb::MessageParser<Obf_gH>(() => new Obf_gH());
        /// <summary>
        /// Starts empty, and the Obf_c setter rejects null, so the Length checks below need no null
        /// test.
        /// </summary>
        private string roomId_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_gH() {
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_gH(Obf_gH other) : this() {
            forceDismiss_ = other.forceDismiss_;
            roomId_ = other.roomId_;
            userId_ = other.userId_;
            // Both lists are cloned into new RepeatedField objects, so adding to or removing from
            // one message's lists leaves the other's unchanged. The unknown-field set is cloned
            // for the same reason.
            roomUsers_ = other.roomUsers_.Clone();
            roomIdAll_ = other.roomIdAll_.Clone();
            common_ = other.common_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_gH Clone() {
            return new Obf_gH(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Obf_B {
            get { return forceDismiss_; }
            set {
                forceDismiss_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public string Obf_c {
            get { return roomId_; }
            set {
                roomId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Obf_C {
            get { return userId_; }
            set {
                userId_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public pbc::RepeatedField<global::Obf_BA.Obf_Qh> Obf_d {
            get { return roomUsers_; }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public pbc::RepeatedField<global::Obf_BA.Obf_rh> Obf_D {
            get { return roomIdAll_; }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Obf_e {
            get { return common_; }
            set {
                common_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as Obf_gH);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Obf_gH other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // The lists compare element by element in order, so the same entries in a different
            // order make the messages unequal. The unknown-field sets come last, and two nulls
            // count as equal.
            if (Obf_B != other.Obf_B) return false;
            if (Obf_c != other.Obf_c) return false;
            if (Obf_C != other.Obf_C) return false;
            if (!roomUsers_.Equals(other.roomUsers_)) return false;
            if (!roomIdAll_.Equals(other.roomIdAll_)) return false;
            if (Obf_e != other.Obf_e) return false;
            return Equals(_unknownFields, other._unknownFields);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // Scalars add to the hash only when non-default, but both lists are always XORed in,
            // even when empty. Their hashes come from their contents, so equal messages still hash
            // alike.
            if (Obf_B != false) hash ^= Obf_B.GetHashCode();
            if (Obf_c.Length != 0) hash ^= Obf_c.GetHashCode();
            if (Obf_C != 0) hash ^= Obf_C.GetHashCode();
            hash ^= roomUsers_.GetHashCode();
            hash ^= roomIdAll_.GetHashCode();
            if (Obf_e != 0) hash ^= Obf_e.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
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
            // Tag 8 is field 1 as a varint (1 << 3 | 0); only true is written, so false and absent
            // read back alike. Tag 18 is field 2, length-delimited, and tag 24 is field 3 as a
            // varint.
            if (Obf_B != false) {
                output.WriteRawTag(8);
                output.WriteBool(Obf_B);
            }
            if (Obf_c.Length != 0) {
                output.WriteRawTag(18);
                output.WriteString(Obf_c);
            }
            if (Obf_C != 0) {
                output.WriteRawTag(24);
                output.WriteUInt32(Obf_C);
            }
            // The lists go out in field order, between userId_ and common_; each entry carries its
            // codec's tag, 34 or 42, plus a length prefix. Tag 48 below is field 6 as a varint.
            roomUsers_.WriteTo(ref output, _repeated_roomUsers_codec);
            roomIdAll_.WriteTo(ref output, _repeated_roomIdAll_codec);
            if (Obf_e != 0) {
                output.WriteRawTag(48);
                output.WriteUInt32(Obf_e);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (Obf_B != false) {
                // One byte of tag plus one byte for the varint of true.
                size += 1 + 1;
            }
            if (Obf_c.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_c);
            }
            if (Obf_C != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_C);
            }
            // The codec counts each element's tag, length prefix and body; for example, two
            // roomUsers_ entries of 5 bytes each cost 2 × (1 + 1 + 5) = 14 bytes.
            size += roomUsers_.CalculateSize(_repeated_roomUsers_codec);
            size += roomIdAll_.CalculateSize(_repeated_roomIdAll_codec);
            if (Obf_e != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_e);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Obf_gH other) {
            // Merging null does nothing. Non-default scalars in other overwrite these, so a false
            // or zero there cannot clear a value here.
            if (other == null) {
                return;
            }
            if (other.Obf_B != false) {
                Obf_B = other.Obf_B;
            }
            if (other.Obf_c.Length != 0) {
                Obf_c = other.Obf_c;
            }
            if (other.Obf_C != 0) {
                Obf_C = other.Obf_C;
            }
            // Entries from other are appended after the existing ones, so merging the same source
            // twice leaves each of its entries in the list twice.
            roomUsers_.Add(other.roomUsers_);
            roomIdAll_.Add(other.roomIdAll_);
            if (other.Obf_e != 0) {
                Obf_e = other.Obf_e;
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
            // ReadTag gives 0 at the end of input. A scalar field that appears more than once
            // keeps its last value, while list entries pile up in arrival order even when their
            // tags are interleaved with other fields.
            while ((tag = input.ReadTag()) != 0) {
                switch (tag) {
                // Tags not listed, such as field 1 arriving with a non-varint wire type, are kept
                // in _unknownFields.
                default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8: {
                        Obf_B = input.ReadBool();
                        break;
                    }
                case 18: {
                        Obf_c = input.ReadString();
                        break;
                    }
                case 24: {
                        Obf_C = input.ReadUInt32();
                        break;
                    }
                case 34: {
                        // The element read at this tag is parsed with the codec's Obf_Qh parser
                        // and appended to roomUsers_.
                        roomUsers_.AddEntriesFrom(ref input, _repeated_roomUsers_codec);
                        break;
                    }
                case 42: {
                        roomIdAll_.AddEntriesFrom(ref input, _repeated_roomIdAll_codec);
                        break;
                    }
                case 48: {
                        Obf_e = input.ReadUInt32();
                        break;
                    }
                }
            }
        }
    }
}
