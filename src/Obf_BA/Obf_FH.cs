/*
 * Holds a message made of one string, roomId_, and four uint32 values, userId_, destRoomSeatId_,
 * changeType_ and roomState_, numbered 1 to 5, and converts it to and from the protobuf wire
 * format. Parsing runs from MergeFrom(CodedInputStream) into InternalMergeFrom, which assigns each
 * field by its tag and keeps any other tag in _unknownFields. Writing runs from WriteTo into
 * InternalWriteTo, and CalculateSize has to count exactly the bytes that method writes. A field
 * holding zero or the empty string counts as unset and is skipped in writing, sizing, hashing and
 * merging.
 */
using System.Buffers;
using System.Diagnostics;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Obf_BA {
    public sealed partial class Obf_FH : pb::IMessage<Obf_FH>, pb::IBufferMessage {
        /// <summary>
        /// Null until a tag that matches no field here is read or merged in; those bytes are then
        /// written back after the known fields, so they survive a read-write round trip.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Field numbers are roomId_ 1, userId_ 2, destRoomSeatId_ 3, changeType_ 4 and roomState_
        /// 5. The read and write methods spell out their tags as literals, number &lt;&lt; 3 | wire
        /// type, so those literals must be kept in step with these numbers by hand.
        /// </summary>
        public const int Obf_bAb = 1;
        public const int Obf_cAb = 2;
        private uint userId_;
        public const int Obf_dAb = 3;
        private uint destRoomSeatId_;
        public const int Obf_eAb = 4;
        private uint changeType_;
        public const int Obf_fAb = 5;
        private uint roomState_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pb::MessageParser<Obf_FH> Obf_a { get { return _parser; } }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Obf_A; }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pbr::MessageDescriptor Obf_A {
            // This is position 30 in the MessageTypes of Obf_qh.Obf_a, and it must match this
            // message's place there, because ToString reads field names and types from the
            // descriptor.
            get { return global::Obf_BA.Obf_qh.Obf_a.MessageTypes[30]; }
        }
        private static readonly pb::MessageParser<Obf_FH> _parser = new pb::MessageParser<Obf_FH>(() => new Obf_FH());
        /// <summary>
        /// Starts as the empty string, and the Obf_B setter rejects null through CheckNotNull, so
        /// the Length checks below never meet a null.
        /// </summary>
        private string roomId_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_FH() {
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_FH(Obf_FH other) : this() {
            // Strings are immutable, so sharing roomId_ cannot let one message change the other.
            // The unknown-field set is cloned, so later merges into one message leave the other as
            // it was.
            roomId_ = other.roomId_;
            userId_ = other.userId_;
            destRoomSeatId_ = other.destRoomSeatId_;
            changeType_ = other.changeType_;
            roomState_ = other.roomState_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_FH Clone() {
            return new Obf_FH(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public string Obf_B {
            get { return roomId_; }
            set {
                roomId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Obf_c {
            get { return userId_; }
            set {
                userId_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Obf_C {
            get { return destRoomSeatId_; }
            set {
                destRoomSeatId_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Obf_d {
            get { return changeType_; }
            set {
                changeType_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Obf_D {
            get { return roomState_; }
            set {
                roomState_ = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as Obf_FH);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Obf_FH other) {
            // Null is never equal and the same instance always is. Otherwise the string is
            // compared by value, then each uint, then the unknown-field sets, where two nulls
            // count as equal through object.Equals.
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (Obf_B != other.Obf_B) return false;
            if (Obf_c != other.Obf_c) return false;
            if (Obf_C != other.Obf_C) return false;
            if (Obf_d != other.Obf_d) return false;
            if (Obf_D != other.Obf_D) return false;
            return Equals(_unknownFields, other._unknownFields);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
            // Starts at 1 and XORs in only non-default fields, so a message with every field unset
            // and no unknown fields hashes to 1. Messages that are equal skip the same fields and
            // so hash alike.
            int hash = 1;
            if (Obf_B.Length != 0) hash ^= Obf_B.GetHashCode();
            if (Obf_c != 0) hash ^= Obf_c.GetHashCode();
            if (Obf_C != 0) hash ^= Obf_C.GetHashCode();
            if (Obf_d != 0) hash ^= Obf_d.GetHashCode();
            if (Obf_D != 0) hash ^= Obf_D.GetHashCode();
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
            // Tag 10 is field 1 with wire type 2 (1 << 3 | 2), a length-prefixed string. An empty
            // roomId_ is not written, and a reader takes its absence as the same empty default.
            if (Obf_B.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(Obf_B);
            }
            // Tags 16, 24, 32 and 40 are fields 2 to 5 as varints, for example 2 << 3 | 0 = 16. A
            // zero is left out, so an all-default message writes no bytes apart from any unknown
            // fields.
            if (Obf_c != 0) {
                output.WriteRawTag(16);
                output.WriteUInt32(Obf_c);
            }
            if (Obf_C != 0) {
                output.WriteRawTag(24);
                output.WriteUInt32(Obf_C);
            }
            if (Obf_d != 0) {
                output.WriteRawTag(32);
                output.WriteUInt32(Obf_d);
            }
            if (Obf_D != 0) {
                output.WriteRawTag(40);
                output.WriteUInt32(Obf_D);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
            // Mirrors InternalWriteTo field by field; if the two disagreed, the length prefix
            // written when this message is nested would not match its bytes. Each tag fits in one
            // byte, hence the 1 +; for example, userId_ = 300 needs a two-byte varint, so that
            // field adds 3.
            int size = 0;
            if (Obf_B.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Obf_B);
            }
            if (Obf_c != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_c);
            }
            if (Obf_C != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_C);
            }
            if (Obf_d != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_d);
            }
            if (Obf_D != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Obf_D);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Obf_FH other) {
            // Merging null does nothing. A non-default field in other overwrites the one here, but
            // a zero or empty one leaves it alone, so a merge can set a field and never clear it:
            // merging userId_ 0 into userId_ 7 keeps 7.
            if (other == null) {
                return;
            }
            if (other.Obf_B.Length != 0) {
                Obf_B = other.Obf_B;
            }
            if (other.Obf_c != 0) {
                Obf_c = other.Obf_c;
            }
            if (other.Obf_C != 0) {
                Obf_C = other.Obf_C;
            }
            if (other.Obf_d != 0) {
                Obf_d = other.Obf_d;
            }
            if (other.Obf_D != 0) {
                Obf_D = other.Obf_D;
            }
            // Unknown fields from both messages are combined, not replaced.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // The library wraps the stream in a parse context and calls InternalMergeFrom, so
            // values already set remain unless the input carries them.
            input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // ReadTag returns 0 at the end of input, which ends the loop. A field that appears
            // more than once keeps the last value read, since each case simply assigns.
            while ((tag = input.ReadTag()) != 0) {
                switch (tag) {
                // Any other tag, including a known field number sent with another wire type, such
                // as 17 for field 2, is kept in _unknownFields rather than dropped.
                default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10: {
                        Obf_B = input.ReadString();
                        break;
                    }
                case 16: {
                        Obf_c = input.ReadUInt32();
                        break;
                    }
                case 24: {
                        Obf_C = input.ReadUInt32();
                        break;
                    }
                case 32: {
                        Obf_d = input.ReadUInt32();
                        break;
                    }
                case 40: {
                        Obf_D = input.ReadUInt32();
                        break;
                    }
                }
            }
        }
    }
}
