/*
 * Holds a four-field text message request and converts it to and from the Protocol Buffers wire
 * format. Parsing enters through Parser or MergeFrom(CodedInputStream), which sends each tag to
 * its field and keeps any other tag in _unknownFields. Writing goes through CalculateSize and
 * WriteTo, which both skip empty strings and a zero ChatType, so the size they report matches the
 * bytes written. Clone, Equals and GetHashCode use the same fields plus the unknown ones, so a
 * message that is parsed and written again still carries fields this class does not declare.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// SendTextChatMessageRequest of client_proto/TencentIM.proto (package Tencent.IM): string
  /// receive_id, uint32 chat_type, string content, string extra_param.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class SendTextChatMessageRequest : pb::IMessage<SendTextChatMessageRequest> {
    /// <summary>
    /// The shared parser's factory gives it a blank instance for each parse, which it then fills
    /// through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<SendTextChatMessageRequest> _parser = new pb::MessageParser<SendTextChatMessageRequest>(() => new SendTextChatMessageRequest());
    /// <summary>
    /// This stays null until an unrecognized field is read or merged, and every method below treats
    /// null as having no unknown fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<SendTextChatMessageRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[16]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    private string receiveId_ = "";
    /// <summary>
    /// CheckNotNull throws ArgumentNullException on null, so the string fields are never null and
    /// the Length checks below cannot fail on them.
    /// </summary>
    public string ReceiveId { get { return receiveId_; } set { receiveId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint ChatType { get; set; }
    private string content_ = "";
    public string Content { get { return content_; } set { content_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string extraParam_ = "";
    public string ExtraParam { get { return extraParam_; } set { extraParam_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public SendTextChatMessageRequest Clone() {
      var copy = new SendTextChatMessageRequest();
      copy.MergeFrom(this);
      return copy;
    }

    /// <summary>
    /// Only non-default values are copied, so a merge cannot clear a field: an other with ChatType
    /// 0 or an empty Content leaves this instance's values as they were, while any non-empty value
    /// replaces them.
    /// </summary>
    public void MergeFrom(SendTextChatMessageRequest other) {
      if (other == null) {
        return;
      }
      if (other.ReceiveId.Length != 0) ReceiveId = other.ReceiveId;
      if (other.ChatType != 0) ChatType = other.ChatType;
      if (other.Content.Length != 0) Content = other.Content;
      if (other.ExtraParam.Length != 0) ExtraParam = other.ExtraParam;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop. Each tag is the field number
      // shifted left three bits plus the wire type: 10 is field 1 length-delimited, 16 is field 2
      // varint, 26 is field 3 and 34 is field 4. A known field number that arrives with another
      // wire type matches no case and is kept as unknown.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 10: ReceiveId = input.ReadString(); break;
          case 16: ChatType = input.ReadUInt32(); break;
          case 26: Content = input.ReadString(); break;
          case 34: ExtraParam = input.ReadString(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ReceiveId.Length != 0) { output.WriteRawTag(10); output.WriteString(ReceiveId); }
      if (ChatType != 0) { output.WriteRawTag(16); output.WriteUInt32(ChatType); }
      if (Content.Length != 0) { output.WriteRawTag(26); output.WriteString(Content); }
      if (ExtraParam.Length != 0) { output.WriteRawTag(34); output.WriteString(ExtraParam); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // Each field costs one tag byte plus its encoded value. For a ReceiveId of "abc",
      // ComputeStringSize gives one length byte plus three UTF-8 bytes, so the field adds 5.
      if (ReceiveId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ReceiveId);
      if (ChatType != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChatType);
      if (Content.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Content);
      if (ExtraParam.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ExtraParam);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as SendTextChatMessageRequest);
    }

    public bool Equals(SendTextChatMessageRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || Equals(ReceiveId, other.ReceiveId) &&
        ChatType == other.ChatType && Equals(Content, other.Content) &&
        Equals(ExtraParam, other.ExtraParam) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // Defaults add nothing to the hash, just as WriteTo skips them, so equal messages hash the
      // same.
      int hash = 1;
      if (ReceiveId.Length != 0) hash ^= ReceiveId.GetHashCode();
      if (ChatType != 0) hash ^= ChatType.GetHashCode();
      if (Content.Length != 0) hash ^= Content.GetHashCode();
      if (ExtraParam.Length != 0) hash ^= ExtraParam.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
