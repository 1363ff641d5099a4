/*
 * Defines a protobuf message with no declared fields, so every field met while parsing goes into
 * the unknown-field set. That set is the only thing the message writes, compares, hashes, sizes
 * and merges. Round-tripping an instance therefore keeps whatever content the input carried, even
 * though no property exposes it. WriteTo and MergeFrom(CodedInputStream) pass the message to the
 * stream, which calls back into the buffer-based InternalWriteTo and InternalMergeFrom.
 */
namespace Obf_cA {
    public sealed class Obf_pH : Google.Protobuf.IMessage<Obf_pH>, Google.Protobuf.IMessage, System.IEquatable<Obf_pH>, Google.Protobuf.IDeepCloneable<Obf_pH>, Google.Protobuf.IBufferMessage {
        /// <summary>
        /// Shared parser exposed as Obf_a; each parse starts from a fresh empty instance.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<Obf_pH> _parser = new Google.Protobuf.MessageParser<Obf_pH>(() => new Obf_pH());
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.MessageParser<Obf_pH> Obf_a { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Obf_A {
            // Takes the descriptor from position 14 in Obf_HH.Obf_a's message types, which ties
            // this class to that slot in the list.
            get { return global::Obf_cA.Obf_HH.Obf_a.MessageTypes[14]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Obf_A; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_pH() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_pH(Obf_pH other) : this() {
            // The unknown-field set is the only state, so cloning it makes the whole copy.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_pH Clone() {
            return new Obf_pH(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as Obf_pH);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Obf_pH other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // With no declared fields, two instances are equal exactly when their unknown-field
            // sets are equal, so two freshly built instances compare equal.
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // An instance with no unknown fields hashes to the starting value 1.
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
            // Nothing is written when no unknown fields were kept, so an empty instance serialises
            // to zero bytes.
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            // Matches InternalWriteTo: zero for an empty instance, otherwise the byte count of the
            // stored unknown fields.
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Obf_pH other) {
            if (other == null) {
                return;
            }
            // Combines the other instance's unknown fields into this one's; a null other leaves
            // this instance unchanged.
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
            while ((tag = input.ReadTag()) != 0) {
            // No tag is recognised, so every field read, whatever its number or wire type, is
            // merged into _unknownFields until ReadTag returns 0 at the end of the input.
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }
}
