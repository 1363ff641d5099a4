/*
 * Holds one protobuf message with a text field (number 1) and two unsigned 32-bit fields (numbers
 * 2 and 3), and keeps any fields it does not recognise so they survive a read and write round
 * trip. Reading enters through the parser in Obf_a or MergeFrom(CodedInputStream), both of which
 * reach InternalMergeFrom, which dispatches on each wire tag. Writing enters through WriteTo and
 * reaches InternalWriteTo, and CalculateSize must count exactly the bytes InternalWriteTo emits.
 * Fields holding their default (empty string or zero) are skipped on write, merge and hashing, so
 * a default value cannot be told apart from an absent one.
 */
namespace Obf_BA
{
    public sealed class Obf_Xh : global::Google.Protobuf.IMessage<Obf_Xh>, global::Google.Protobuf.IMessage, global::System.IEquatable<Obf_Xh>, global::Google.Protobuf.IDeepCloneable<Obf_Xh>, global::Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// Stays null until InternalMergeFrom meets a tag its switch does not handle; every method
        /// treats null as "no unknown fields" and skips it.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;
        /// <summary>
        /// Each parse calls the factory lambda, so parsing always starts from a fresh instance with
        /// default field values.
        /// </summary>
        private static readonly global::Google.Protobuf.MessageParser<Obf_Xh> _parser = new global::Google.Protobuf.MessageParser<Obf_Xh>((() => new Obf_Xh()));

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static global::Google.Protobuf.MessageParser<Obf_Xh> Obf_a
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
                // Entry 14 of Obf_qh.Obf_a.MessageTypes; the index has to match this message's
                // position in that list, or reflection and JSON formatting would use the wrong
                // field layout.
                return Obf_qh.Obf_a.MessageTypes[14];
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
        public Obf_Xh()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_Xh(Obf_Xh other) : this()
        {
            // The string and the two uints are immutable or value types, so plain assignment
            // already gives the copy independent fields.
            _text = other._text;
            _firstValue = other._firstValue;
            _secondValue = other._secondValue;
            // Unknown fields are cloned rather than shared, so later merges into either message
            // leave the other untouched.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_Xh Clone()
        {
            return new Obf_Xh(this);
        }

        public const int Obf_CZA = 1;
        /// <summary>
        /// Starts as an empty string rather than null, and the setter rejects null, so the Length
        /// checks in the other methods never throw.
        /// </summary>
        private string _text = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public string Obf_B
        {
            get
            {
                return _text;
            }
            set
            {
                // ProtoPreconditions.CheckNotNull throws ArgumentNullException for null and
                // otherwise returns the value unchanged.
                _text = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        public const int Obf_DZA = 2;
        private uint _firstValue;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Obf_c
        {
            get
            {
                return _firstValue;
            }
            set
            {
                _firstValue = value;
            }
        }

        public const int Obf_EZA = 3;
        private uint _secondValue;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Obf_C
        {
            get
            {
                return _secondValue;
            }
            set
            {
                _secondValue = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as Obf_Xh);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Obf_Xh other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // String != compares the characters, not the references, so two separately parsed
            // equal texts match.
            if (Obf_B != other.Obf_B) return false;
            if (Obf_c != other.Obf_c) return false;
            if (Obf_C != other.Obf_C) return false;
            // object.Equals returns true when both sets are null, so two messages without unknown
            // fields compare equal.
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode()
        {
            // Only non-default fields are mixed in. This keeps the hash consistent with Equals;
            // for example, an empty text, both numbers zero and no unknown fields give exactly 1.
            int hash = 1;
            if (Obf_B.Length != 0) hash ^= Obf_B.GetHashCode();
            if (Obf_c != 0) hash ^= Obf_c.GetHashCode();
            if (Obf_C != 0) hash ^= Obf_C.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override string ToString()
        {
            // Returns the JSON rendering of the fields, meant for logging and debugging.
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            // WriteRawMessage calls back into InternalWriteTo through the IBufferMessage
            // interface.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
        {
            // A tag is (field number << 3) | wire type: field 1 as length-delimited (2) gives 10,
            // and fields 2 and 3 as varints (0) give 16 and 24. These values must match the cases
            // in InternalMergeFrom.
            if (Obf_B.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Obf_B);
            }
            if (Obf_c != 0)
            {
                output.WriteRawTag(16);
                output.WriteUInt32(Obf_c);
            }
            if (Obf_C != 0)
            {
                output.WriteRawTag(24);
                output.WriteUInt32(Obf_C);
            }
            // Unknown fields are written after the known ones, so data this type cannot interpret
            // is passed on unchanged.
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
            if (Obf_B.Length != 0)
            {
                // One byte covers the tag, because field numbers below 16 fit in a single tag
                // byte. ComputeStringSize adds the length prefix and the UTF-8 bytes, so "abc"
                // costs 1 + 1 + 3 = 5.
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Obf_B);
            }
            if (Obf_c != 0)
            {
                // Varints take 7 bits per byte: a value of 300 needs 2 bytes, giving 3 with the
                // tag.
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Obf_c);
            }
            if (Obf_C != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Obf_C);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Obf_Xh other)
        {
            // A null source makes the merge a no-op instead of throwing.
            if (other == null)
            {
                return;
            }
            // Only non-default values overwrite. An empty text or a zero in other leaves this
            // message's value as it is, so a merge can never reset a field to its default.
            if (other.Obf_B.Length != 0)
            {
                Obf_B = other.Obf_B;
            }
            if (other.Obf_c != 0)
            {
                Obf_c = other.Obf_c;
            }
            if (other.Obf_C != 0)
            {
                Obf_C = other.Obf_C;
            }
            // Combines both unknown sets and may return null when neither message has any.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            // ReadRawMessage drives InternalMergeFrom over the stream's buffer.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input or of the current length limit, and that
            // ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                switch(tag)
                {
                    default:
                        // A known field number sent with an unexpected wire type lands here too.
                        // For example, field 2 sent length-delimited has tag 18 and is stored as
                        // unknown, not read as a number.
                        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                    {
                        // If a tag repeats, each read overwrites the previous value, so the last
                        // occurrence wins.
                        Obf_B = input.ReadString();
                        break;
                    }
                    case 16:
                    {
                        Obf_c = input.ReadUInt32();
                        break;
                    }
                    case 24:
                    {
                        Obf_C = input.ReadUInt32();
                        break;
                    }
                }
            }
        }

    }
}
