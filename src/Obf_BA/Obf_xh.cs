/*
 * Holds one protobuf message with a boolean field (number 1) and a nested Obf_Qh message (number
 * 2), and keeps any unrecognised wire fields. The boolean follows the default-skipping rule: false
 * is not written, hashed or merged. The nested message instead uses null to mean absent, so every
 * method tests _detail for null rather than for a default value. Cloning, merging and parsing
 * handle the nested message deeply: clones copy it, and merges and repeated reads fold into an
 * existing instance or a newly created one instead of replacing it. The descriptor comes from
 * entry 13 of Obf_qh.Obf_a.MessageTypes.
 */
namespace Obf_BA
{
    public sealed class Obf_xh : global::Google.Protobuf.IMessage<Obf_xh>, global::Google.Protobuf.IMessage, global::System.IEquatable<Obf_xh>, global::Google.Protobuf.IDeepCloneable<Obf_xh>, global::Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// Null until an unhandled tag is parsed; null means "no unknown fields" everywhere.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;
        private static readonly global::Google.Protobuf.MessageParser<Obf_xh> _parser = new global::Google.Protobuf.MessageParser<Obf_xh>((() => new Obf_xh()));

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static global::Google.Protobuf.MessageParser<Obf_xh> Obf_a
        {
            get
            {
                return _parser;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Obf_A
        {
            get
            {
                // The index has to match this message's position in Obf_qh.Obf_a.MessageTypes.
                return Obf_qh.Obf_a.MessageTypes[13];
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor
        {
            get
            {
                return Obf_A;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_xh()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_xh(Obf_xh other)
            : this()
        {
            _flag = other._flag;
            // The nested message is cloned, so editing the copy's nested fields does not change
            // the source; a null stays null.
            _detail = (other._detail != null) ? other._detail.Clone() : null;
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_xh Clone()
        {
            return new Obf_xh(this);
        }

        public const int Obf_zzA = 1;
        private bool _flag;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Obf_B
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
            }
        }

        public const int Obf_aZA = 2;
        /// <summary>
        /// Null means the field is absent, and an absent field is neither written nor counted in
        /// the size.
        /// </summary>
        private Obf_Qh _detail;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_Qh Obf_c
        {
            get
            {
                return _detail;
            }
            // The setter takes null without a check, which clears the field so it is no longer
            // written.
            set
            {
                _detail = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as Obf_xh);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Obf_xh other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Obf_B != other.Obf_B)
            {
                return false;
            }
            // object.Equals treats two nulls as equal and one null as unequal; otherwise it defers
            // to the nested message's own Equals.
            if (!object.Equals(Obf_c, other.Obf_c))
            {
                return false;
            }
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // Only true is hashed, so a message whose fields are all at their defaults hashes to
            // 1.
            if (Obf_B != false)
            {
                hash ^= Obf_B.GetHashCode();
            }
            if (_detail != null)
            {
                hash ^= Obf_c.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override string ToString()
        {
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
        {
            if (Obf_B != false)
            {
                // Tag 8 is field 1 with wire type 0 (varint); a true bool is written as the single
                // byte 1.
                output.WriteRawTag(8);
                output.WriteBool(Obf_B);
            }
            if (_detail != null)
            {
                // Tag 18 is (2 << 3) | 2, length-delimited; WriteMessage writes the nested
                // message's size as a prefix and then its bytes.
                output.WriteRawTag(18);
                output.WriteMessage(Obf_c);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Obf_B != false)
            {
                // One tag byte plus one byte for the value true.
                size += 1 + 1;
            }
            if (_detail != null)
            {
                // ComputeMessageSize already includes the nested message's length prefix, so only
                // the tag byte is added here.
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(Obf_c);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Obf_xh other)
        {
            if (other == null)
            {
                return;
            }
            // Only true is copied across; a false in other never clears a true already held here.
            if (other.Obf_B != false)
            {
                Obf_B = other.Obf_B;
            }
            // The nested message is merged field by field, not replaced. When this message has
            // none yet, an empty Obf_Qh is created first and other's fields are merged into it,
            // rather than other's instance being shared.
            if (other._detail != null)
            {
                if (_detail == null)
                {
                    Obf_c = new Obf_Qh();
                }
                Obf_c.MergeFrom(other.Obf_c);
            }
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
        {
            // Reads tags until ReadTag returns 0 at the end of the input or length limit.
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch(tag)
                {
                    default:
                        // Unrecognised tags, including known numbers with the wrong wire type, are
                        // kept for re-serialisation.
                        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                    {
                        Obf_B = input.ReadBool();
                        break;
                    }
                    case 18:
                    {
                        // A second occurrence of field 2 merges into the message already read
                        // instead of replacing it, so fields set only in the first occurrence
                        // remain.
                        if (_detail == null)
                        {
                            Obf_c = new Obf_Qh();
                        }
                        // ReadMessage reads the length prefix and limits the nested parse to that
                        // many bytes.
                        input.ReadMessage(Obf_c);
                        break;
                    }
                }
            }
        }

    }
}
