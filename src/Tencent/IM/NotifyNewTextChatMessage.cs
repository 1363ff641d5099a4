/*
 * Wraps a single TextChatMessage as protobuf field 1 and converts it to and from wire bytes.
 * Parsing reads tag/value pairs from a CodedInputStream into Msg and an unknown-field set, and
 * WriteTo writes them back in that order. CalculateSize must predict exactly the bytes WriteTo
 * produces. Clone, Equals and GetHashCode all treat a null Msg as the field being absent.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// NotifyNewTextChatMessage of client_proto/TencentIM.proto (package Tencent.IM): TextChatMessage
  /// msg.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class NotifyNewTextChatMessage : pb::IMessage<NotifyNewTextChatMessage> {
    private static readonly pb::MessageParser<NotifyNewTextChatMessage> _parser = new pb::MessageParser<NotifyNewTextChatMessage>(() => new NotifyNewTextChatMessage());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<NotifyNewTextChatMessage> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[4]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    /// <summary>
    /// Null means absent: WriteTo, CalculateSize and GetHashCode skip it, and Equals treats two
    /// nulls as equal.
    /// </summary>
    public TextChatMessage Msg { get; set; }

    public NotifyNewTextChatMessage Clone() {
      // Building the copy through MergeFrom gives it a freshly created TextChatMessage instead of
      // the same Msg reference.
      var copy = new NotifyNewTextChatMessage();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(NotifyNewTextChatMessage other) {
      if (other == null) {
        return;
      }
      if (other.Msg != null) {
        // An existing Msg is merged into, not replaced, so fields set here and unset in other
        // survive.
        if (Msg == null) Msg = new TextChatMessage();
        Msg.MergeFrom(other.Msg);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tag 10 is field 1 with wire type 2 (length-delimited): (1 << 3) | 2. A second
          // occurrence merges into the same Msg instead of replacing it.
          case 10:
            if (Msg == null) Msg = new TextChatMessage();
            input.ReadMessage(Msg);
            break;
          // Tags with no case are kept so that WriteTo can write them again after the known field.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Msg != null) { output.WriteRawTag(10); output.WriteMessage(Msg); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // One byte for tag 10, plus the length prefix and body counted by ComputeMessageSize.
      if (Msg != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(Msg);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as NotifyNewTextChatMessage);
    }

    public bool Equals(NotifyNewTextChatMessage other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // && binds tighter than ||, so the result is true for the same instance or when every part
      // matches.
      return ReferenceEquals(other, this) || Equals(Msg, other.Msg) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Msg != null) hash ^= Msg.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
