/*
 * Holds one protobuf message with a boolean field (number 1) and two repeated message fields:
 * Obf_Qh elements as number 2 and Obf_rh elements as number 3. Unrecognised wire fields are kept.
 * Each repeated field has a static FieldCodec that carries its tag and element parser; that codec
 * alone drives writing, size calculation and reading of the elements, so all three stay in
 * agreement. The two lists are readonly and never null. Merging and parsing append elements and do
 * not replace them, while the boolean follows the default-skipping rule. The descriptor is entry
 * 15 of Obf_qh.Obf_a.MessageTypes.
 */
namespace Obf_BA
{
    public sealed class Obf_yh : global::Google.Protobuf.IMessage<Obf_yh>, global::Google.Protobuf.IMessage, global::System.IEquatable<Obf_yh>, global::Google.Protobuf.IDeepCloneable<Obf_yh>, global::Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// Null until an unhandled tag is parsed; every method treats null as empty.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;
        private static readonly global::Google.Protobuf.MessageParser<Obf_yh> _parser = new global::Google.Protobuf.MessageParser<Obf_yh>((() => new Obf_yh()));

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static global::Google.Protobuf.MessageParser<Obf_yh> Obf_a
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
                return Obf_qh.Obf_a.MessageTypes[15];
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
        public Obf_yh()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_yh(Obf_yh other)
            : this()
        {
            _flag = other._flag;
            // RepeatedField.Clone clones each message element, so the copy's lists and their
            // elements are independent of the source.
            _items = other._items.Clone();
            _entries = other._entries.Clone();
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Obf_yh Clone()
        {
            return new Obf_yh(this);
        }

        public const int Obf_hZA = 1;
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

        public const int Obf_iZA = 2;
        /// <summary>
        /// Tag 18 is (2 &lt;&lt; 3) | 2, one length-delimited entry per element, and Obf_Qh.Obf_a
        /// parses each element; InternalMergeFrom's case 18 has to match this tag.
        /// </summary>
        private static readonly global::Google.Protobuf.FieldCodec<Obf_Qh> _itemsCodec = global::Google.Protobuf.FieldCodec.ForMessage(18, Obf_Qh.Obf_a);
        /// <summary>
        /// Readonly and created with the instance, so the list is never null; callers change its
        /// contents through the getter, since it has no setter.
        /// </summary>
        private readonly global::Google.Protobuf.Collections.RepeatedField<Obf_Qh> _items = new global::Google.Protobuf.Collections.RepeatedField<Obf_Qh>();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public global::Google.Protobuf.Collections.RepeatedField<Obf_Qh> Obf_c
        {
            get
            {
                return _items;
            }
        }

        public const int Obf_JZA = 3;
        /// <summary>
        /// Tag 26 is (3 &lt;&lt; 3) | 2, length-delimited; it matches case 26 in InternalMergeFrom.
        /// </summary>
        private static readonly global::Google.Protobuf.FieldCodec<Obf_rh> _entriesCodec = global::Google.Protobuf.FieldCodec.ForMessage(26, Obf_rh.Obf_a);
        private readonly global::Google.Protobuf.Collections.RepeatedField<Obf_rh> _entries = new global::Google.Protobuf.Collections.RepeatedField<Obf_rh>();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public global::Google.Protobuf.Collections.RepeatedField<Obf_rh> Obf_C
        {
            get
            {
                return _entries;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as Obf_yh);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Obf_yh other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Obf_B != other.Obf_B) return false;
            // RepeatedField.Equals compares the counts and then each element in order, so the same
            // elements in a different order are unequal.
            if(!_items.Equals(other._items)) return false;
            if(!_entries.Equals(other._entries)) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Obf_B != false) hash ^= Obf_B.GetHashCode();
            // The lists are mixed in unconditionally; an empty list contributes its own fixed
            // hash, which keeps equal messages hashing equally.
            hash ^= _items.GetHashCode();
            hash ^= _entries.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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
            // Tag 8 is field 1 as a varint, written only when true.
            if (Obf_B != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(Obf_B);
            }
            // Each element is written as its own tag, length and body, first every field 2 element
            // in list order and then every field 3 element; an empty list writes nothing.
            _items.WriteTo(ref output, _itemsCodec);
            _entries.WriteTo(ref output, _entriesCodec);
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
            // Counts a tag, a length prefix and the body for each element; for example, one
            // element with a 4-byte body adds 1 + 1 + 4 = 6, and an empty list adds 0.
            size += _items.CalculateSize(_itemsCodec);
            size += _entries.CalculateSize(_entriesCodec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Obf_yh other)
        {
            // A null source is ignored.
            if (other == null)
            {
                return;
            }
            // Only true is copied, so a merge cannot reset the flag to false.
            if (other.Obf_B != false)
            {
                Obf_B = other.Obf_B;
            }
            // Repeated fields append: merging a source with 2 elements into a list of 3 leaves 5,
            // in order, with the existing elements first.
            _items.Add(other._items);
            _entries.Add(other._entries);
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
            uint tag;
            // The loop ends when ReadTag returns 0 at the end of the input.
            while ((tag = input.ReadTag()) != 0)
            {
                switch(tag)
                {
                    default:
                        // Keeps unrecognised tags, including fields 2 or 3 sent with a
                        // non-length-delimited wire type.
                        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                    {
                        Obf_B = input.ReadBool();
                        break;
                    }
                    case 18:
                    {
                        // Each tag 18 carries one element; AddEntriesFrom parses it with the codec
                        // and appends it, so elements build up across repeated tags in wire order.
                        _items.AddEntriesFrom(ref input, _itemsCodec);
                        break;
                    }
                    case 26:
                    {
                        // Parses one Obf_rh element per tag 26 and appends it after the elements
                        // read so far.
                        _entries.AddEntriesFrom(ref input, _entriesCodec);
                        break;
                    }
                }
            }
        }

    }
}
