/*
 * Defines a protobuf message with three string fields (numbers 1, 3 and 4) and one uint32 field
 * (number 2), each starting at its proto3 default of empty or zero. Parsing reads tagged values
 * into the properties and keeps anything else in the unknown-field set. Writing emits only
 * non-default fields in field-number order, followed by the unknown fields. CalculateSize mirrors
 * InternalWriteTo byte for byte. MergeFrom(Obf_qH) follows the same non-default rule, so a default
 * value in the source never overwrites a set value here. The string setters refuse null, so the
 * Length checks used throughout never meet a null string.
 */
namespace Obf_cA {
    public sealed class Obf_qH : Google.Protobuf.IMessage<Obf_qH>, Google.Protobuf.IMessage, System.IEquatable<Obf_qH>, Google.Protobuf.IDeepCloneable<Obf_qH>, Google.Protobuf.IBufferMessage {
        /// <summary>
        /// Shared parser exposed as Obf_a; its factory hands each parse a fresh default instance.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<Obf_qH> _parser = new Google.Protobuf.MessageParser<Obf_qH>(() => new Obf_qH());
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.MessageParser<Obf_qH> Obf_a { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Obf_A {
            // Takes the descriptor from position 16 in Obf_HH.Obf_a's message types, so the index
            // must track this message's slot in that list.
            get { return global::Obf_cA.Obf_HH.Obf_a.MessageTypes[16]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Obf_A; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_qH() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_qH(Obf_qH other) : this() {
            // All four values are copied directly; strings are immutable, so sharing them still
            // gives an independent copy, and only the unknown fields need cloning.
            _mapId = other._mapId;
            _priority = other._priority;
            _nodeId = other._nodeId;
            _eventId = other._eventId;
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_qH Clone() {
            return new Obf_qH(this);
        }

        /// <summary>
        /// Field numbers run from 1 to 4. The raw tags 10, 16, 26 and 34 used below are each number
        /// shifted left three bits plus its wire type, which is 2 for strings and 0 for the uint32.
        /// </summary>
        public const int Obf_dcb = 1;
        /// <summary>
        /// Starts empty rather than null, matching the proto3 default that InternalWriteTo leaves
        /// off the wire.
        /// </summary>
        private string _mapId = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public string Obf_B {
            get { return _mapId; }
            set {
                // CheckNotNull throws ArgumentNullException for null, so a field is cleared by
                // assigning an empty string instead.
                _mapId = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        public const int Obf_ecb = 2;
        private uint _priority;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Obf_c {
            get { return _priority; }
            set {
                // Any uint is accepted; zero is the default and is never written.
                _priority = value;
            }
        }

        public const int Obf_fcb = 3;
        private string _nodeId = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public string Obf_C {
            get { return _nodeId; }
            set {
                // Rejects null as Obf_B does; an empty string means unset.
                _nodeId = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        public const int Obf_gcb = 4;
        private string _eventId = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public string Obf_d {
            get { return _eventId; }
            set {
                // Follows the same null rule as the other string setters.
                _eventId = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as Obf_qH);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Obf_qH other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (Obf_B != other.Obf_B) return false;
            if (Obf_c != other.Obf_c) return false;
            // String == compares content ordinally, so strings differing only in case or Unicode
            // normalisation make the messages unequal.
            if (Obf_C != other.Obf_C) return false;
            if (Obf_d != other.Obf_d) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // Each default value is skipped, so a default instance with no unknown fields hashes
            // to 1.
            if (Obf_B.Length != 0) hash ^= Obf_B.GetHashCode();
            if (Obf_c != 0) hash ^= Obf_c.GetHashCode();
            if (Obf_C.Length != 0) hash ^= Obf_C.GetHashCode();
            if (Obf_d.Length != 0) hash ^= Obf_d.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override string ToString() {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
            if (Obf_B.Length != 0) {
                // Tag 10 is (1 << 3) | 2; WriteString then writes a varint byte count followed by
                // the UTF-8 bytes.
                output.WriteRawTag(10);
                output.WriteString(Obf_B);
            }
            if (Obf_c != 0) {
                // Tag 16 is (2 << 3) | 0, followed by the value as a plain varint.
                output.WriteRawTag(16);
                output.WriteUInt32(Obf_c);
            }
            if (Obf_C.Length != 0) {
                output.WriteRawTag(26);
                output.WriteString(Obf_C);
            }
            if (Obf_d.Length != 0) {
                output.WriteRawTag(34);
                output.WriteString(Obf_d);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (Obf_B.Length != 0) {
                // One tag byte plus the length prefix and the UTF-8 bytes: "abc" costs 1 + 1 + 3 =
                // 5.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Obf_B);
            }
            if (Obf_c != 0) {
                // A tag byte plus the varint: Obf_c = 300 takes nine bits and so needs two varint
                // bytes, for 3 in all, while values under 128 cost 2.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Obf_c);
            }
            if (Obf_C.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Obf_C);
            }
            if (Obf_d.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Obf_d);
            }
            // Unknown fields add their own encoded size, which InternalWriteTo writes last.
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Obf_qH other) {
            if (other == null) {
                return;
            }
            // Empty or zero values in other count as unset and leave this instance's values alone,
            // so merging can never clear a field.
            if (other.Obf_B.Length != 0) {
                Obf_B = other.Obf_B;
            }
            if (other.Obf_c != 0) {
                Obf_c = other.Obf_c;
            }
            if (other.Obf_C.Length != 0) {
                Obf_C = other.Obf_C;
            }
            if (other.Obf_d.Length != 0) {
                Obf_d = other.Obf_d;
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
            uint tag;
            // Reads until ReadTag returns 0 at the end of the input or current limit; a field that
            // appears more than once keeps its last value.
            while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    // Tags not listed below, including a known field number with a different wire
                    // type, go to _unknownFields and are written back after the known fields.
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10: {
                    // Assigned through the property, so parsed values pass the same null check as
                    // direct assignment.
                    Obf_B = input.ReadString();
                    break;
                }
                case 16: {
                    // Read as an unsigned varint into the uint32 property.
                    Obf_c = input.ReadUInt32();
                    break;
                }
                case 26: {
                    Obf_C = input.ReadString();
                    break;
                }
                case 34: {
                    Obf_d = input.ReadString();
                    break;
                }
            }
            }
        }
    }
}
