/*
 * Carries a boolean result and a text reply as a protobuf message. Decoding sets ChatResult from
 * field 1 and Text from field 2 and sets aside anything else. Encoding writes only true and
 * non-empty values, then the set-aside fields. Merging another instance can set the flag and
 * replace the text but cannot reset either to its default.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// TranslateTextResponse of client_proto/TencentIM.proto (package Tencent.IM): bool chat_result,
  /// string text.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class TranslateTextResponse : pb::IMessage<TranslateTextResponse> {
    private static readonly pb::MessageParser<TranslateTextResponse> _parser = new pb::MessageParser<TranslateTextResponse>(() => new TranslateTextResponse());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<TranslateTextResponse> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[31]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public bool ChatResult { get; set; }
    private string text_ = "";
    /// <summary>
    /// Null is rejected, so an unset reply reads as the empty string.
    /// </summary>
    public string Text { get { return text_; } set { text_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public TranslateTextResponse Clone() {
      var copy = new TranslateTextResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(TranslateTextResponse other) {
      if (other == null) {
        return;
      }
      // Only true is copied, because a false flag is the same as an absent one.
      if (other.ChatResult) ChatResult = true;
      if (other.Text.Length != 0) Text = other.Text;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: ChatResult = input.ReadBool(); break;
          // Tag 18 is field 2, length-delimited; if it appears twice, the later text wins.
          case 18: Text = input.ReadString(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ChatResult) { output.WriteRawTag(8); output.WriteBool(ChatResult); }
      if (Text.Length != 0) { output.WriteRawTag(18); output.WriteString(Text); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // This counts tag byte 8 plus the single varint byte for true. The text costs 1 plus its
      // length prefix and UTF-8 bytes, for example 4 for "ok".
      if (ChatResult) size += 2;
      if (Text.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Text);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as TranslateTextResponse);
    }

    public bool Equals(TranslateTextResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Both fields and the unknown-field sets must match; the same instance returns true at once.
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult && Equals(Text, other.Text) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      // An empty Text adds nothing, so a default message without unknown fields hashes to 1.
      if (Text.Length != 0) hash ^= Text.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
