/*
 * Holds a protobuf message with a bool at field 1, a repeated string at field 2, and any fields
 * the parser did not recognise. It implements cloning, value equality, hashing, binary writing,
 * size calculation, merging and parsing for that message. The public WriteTo and
 * MergeFrom(CodedInputStream) pass the message to the stream, which calls back into the
 * buffer-based InternalWriteTo and InternalMergeFrom. CalculateSize must count exactly the bytes
 * InternalWriteTo emits, so the two have to change together. Default values (false and an empty
 * list) are never written, and merging only overwrites the bool when the source holds true.
 */
namespace Obf_cA {
    public sealed class Obf_PH : Google.Protobuf.IMessage<Obf_PH>, Google.Protobuf.IMessage, System.IEquatable<Obf_PH>, Google.Protobuf.IDeepCloneable<Obf_PH>, Google.Protobuf.IBufferMessage {
        /// <summary>
        /// Shared parser exposed through Obf_a; its factory gives each parse a fresh empty instance
        /// to merge into.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<Obf_PH> _parser = new Google.Protobuf.MessageParser<Obf_PH>(() => new Obf_PH());
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.MessageParser<Obf_PH> Obf_a { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Obf_A {
            // Looks the descriptor up at position 15 in the message types of Obf_HH.Obf_a, so this
            // index must match the message's slot in that list.
            get { return global::Obf_cA.Obf_HH.Obf_a.MessageTypes[15]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Obf_A; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_PH() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_PH(Obf_PH other) : this() {
            // The bool is copied by value and the list is cloned, so later edits to one instance's
            // Obf_c do not show in the other; unknown fields are cloned too.
            _accept = other._accept;
            _result = other._result.Clone();
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_PH Clone() {
            return new Obf_PH(this);
        }

        /// <summary>
        /// Field number of Obf_B; the tag 8 used below is this number shifted left three bits with
        /// wire type 0 (varint).
        /// </summary>
        public const int Obf_zBb = 1;
        private bool _accept;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Obf_B {
            get { return _accept; }
            set {
                _accept = value;
            }
        }

        /// <summary>
        /// Field number of Obf_c; its tag 18 is (2 &lt;&lt; 3) | 2, wire type 2 for
        /// length-delimited strings, and the codec is built with that tag.
        /// </summary>
        public const int Obf_acb = 2;
        private static readonly Google.Protobuf.FieldCodec<string> _repeatedResultCodec
            = Google.Protobuf.FieldCodec.ForString(18);
        /// <summary>
        /// Readonly and never null, with no setter, so callers change the returned list in place
        /// instead of replacing it.
        /// </summary>
        private readonly Google.Protobuf.Collections.RepeatedField<string> _result = new Google.Protobuf.Collections.RepeatedField<string>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Google.Protobuf.Collections.RepeatedField<string> Obf_c {
            get { return _result; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as Obf_PH);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Obf_PH other) {
            // Null is never equal, and the same reference returns true before any field is
            // compared.
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (Obf_B != other.Obf_B) return false;
            // RepeatedField equality compares elements in order, so the same strings in a
            // different order make the messages unequal.
            if(!_result.Equals(other._result)) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // Skipping the default false keeps it from changing the hash, matching how that value
            // is left off the wire; the list hash is always mixed in, even when the list is empty.
            if (Obf_B != false) hash ^= Obf_B.GetHashCode();
            hash ^= _result.GetHashCode();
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
            // Proto3 leaves a false bool off the wire, so a default instance with an empty list
            // and no unknown fields writes zero bytes.
            if (Obf_B != false) {
                output.WriteRawTag(8);
                output.WriteBool(Obf_B);
            }
            // Writes one tag-18 record per element and nothing for an empty list. For Obf_B true
            // and Obf_c ["ab"] the output is 08 01 12 02 61 62, six bytes.
            _result.WriteTo(ref output, _repeatedResultCodec);
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (Obf_B != false) {
                // One byte for tag 8 and one for the bool's varint, which always fits in a single
                // byte.
                size += 1 + 1;
            }
            // Each element costs a tag byte, a varint length and its UTF-8 bytes: "ab" gives 1 + 1
            // + 2 = 4, so the example above totals 2 + 4 = 6.
            size += _result.CalculateSize(_repeatedResultCodec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Obf_PH other) {
            if (other == null) {
                return;
            }
            // Only a true source value is copied, so merging can set the bool but never clear it
            // back to false.
            if (other.Obf_B != false) {
                Obf_B = other.Obf_B;
            }
            // Appends rather than replaces: merging ["a"] into ["a"] yields ["a", "a"], with
            // duplicates kept.
            _result.Add(other._result);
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
            // Reads until ReadTag returns 0, which marks the end of the input or of the current
            // length limit.
            while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    // Unrecognised tags, including field 1 or 2 arriving with another wire type,
                    // are kept in _unknownFields and written back after the known fields.
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8: {
                    // If field 1 appears more than once, the last value read wins.
                    Obf_B = input.ReadBool();
                    break;
                }
                case 18: {
                    // Each occurrence appends to the existing list, so parsing into a non-empty
                    // instance adds to what it already holds.
                    _result.AddEntriesFrom(ref input, _repeatedResultCodec);
                    break;
                }
            }
            }
        }
    }
}
