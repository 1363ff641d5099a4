/*
 * Holds one audio chat message and converts it to and from the protobuf wire format.
 * MergeFrom(CodedInputStream) reads tagged fields into the properties, and WriteTo writes them
 * back in field-number order. CalculateSize counts the bytes WriteTo will produce, using the same
 * skip rules. Tags the switch does not know are kept in _unknownFields and written again after the
 * known fields. Clone, Equals and GetHashCode treat those unknown fields as part of the value.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ChatProto {
  /// <summary>
  /// AudioChatMessage of client_proto/yim.proto (package YM.IM): uint64 message_id, string sender_id,
  /// string receive_id, uint32 send_time, string audio_file, string extra_param, uint32
  /// audio_duration, string recognize_text, bool is_from_server.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class AudioChatMessage : pb::IMessage<AudioChatMessage> {
    /// <summary>
    /// Parser builds each message through this factory, so every parse starts from a fresh instance
    /// whose fields are at their defaults.
    /// </summary>
    private static readonly pb::MessageParser<AudioChatMessage> _parser = new pb::MessageParser<AudioChatMessage>(() => new AudioChatMessage());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<AudioChatMessage> Parser { get { return _parser; } }
    /// <summary>
    /// The descriptor is taken from position 1 of the message types that
    /// ChatProtoReflection.Descriptor lists, so this index has to stay in step with that list.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor { get { return ChatProtoReflection.Descriptor.MessageTypes[1]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public ulong MessageId { get; set; }
    private string senderId_ = "";
    /// <summary>
    /// CheckNotNull throws on null, so the empty string is the only unset value; that is why the
    /// other methods test Length rather than null.
    /// </summary>
    public string SenderId { get { return senderId_; } set { senderId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string receiveId_ = "";
    public string ReceiveId { get { return receiveId_; } set { receiveId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint SendTime { get; set; }
    private string audioFile_ = "";
    public string AudioFile { get { return audioFile_; } set { audioFile_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    private string extraParam_ = "";
    public string ExtraParam { get { return extraParam_; } set { extraParam_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint AudioDuration { get; set; }
    private string recognizeText_ = "";
    public string RecognizeText { get { return recognizeText_; } set { recognizeText_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public bool IsFromServer { get; set; }

    public AudioChatMessage Clone() {
      var copy = new AudioChatMessage();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(AudioChatMessage other) {
      if (other == null) {
        return;
      }
      // Only fields that differ from their default overwrite. Merging a message whose SenderId is
      // empty keeps this one's SenderId, and a merge can turn IsFromServer on but never back off.
      if (other.MessageId != 0) MessageId = other.MessageId;
      if (other.SenderId.Length != 0) SenderId = other.SenderId;
      if (other.ReceiveId.Length != 0) ReceiveId = other.ReceiveId;
      if (other.SendTime != 0) SendTime = other.SendTime;
      if (other.AudioFile.Length != 0) AudioFile = other.AudioFile;
      if (other.ExtraParam.Length != 0) ExtraParam = other.ExtraParam;
      if (other.AudioDuration != 0) AudioDuration = other.AudioDuration;
      if (other.RecognizeText.Length != 0) RecognizeText = other.RecognizeText;
      if (other.IsFromServer) IsFromServer = true;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. A field that appears twice
      // is read twice, and the last value wins.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Each case is the field number shifted left three bits plus the wire type: 8 is field 1
          // as a varint, and 18 is field 2 as length-delimited (2*8+2). A field that arrives with
          // another wire type, such as 10 for field 1, matches no case and lands in the unknown
          // fields.
          case 8: MessageId = input.ReadUInt64(); break;
          case 18: SenderId = input.ReadString(); break;
          case 26: ReceiveId = input.ReadString(); break;
          case 32: SendTime = input.ReadUInt32(); break;
          case 42: AudioFile = input.ReadString(); break;
          case 50: ExtraParam = input.ReadString(); break;
          case 56: AudioDuration = input.ReadUInt32(); break;
          case 66: RecognizeText = input.ReadString(); break;
          case 72: IsFromServer = input.ReadBool(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (MessageId != 0) { output.WriteRawTag(8); output.WriteUInt64(MessageId); }
      if (SenderId.Length != 0) { output.WriteRawTag(18); output.WriteString(SenderId); }
      if (ReceiveId.Length != 0) { output.WriteRawTag(26); output.WriteString(ReceiveId); }
      if (SendTime != 0) { output.WriteRawTag(32); output.WriteUInt32(SendTime); }
      if (AudioFile.Length != 0) { output.WriteRawTag(42); output.WriteString(AudioFile); }
      if (ExtraParam.Length != 0) { output.WriteRawTag(50); output.WriteString(ExtraParam); }
      if (AudioDuration != 0) { output.WriteRawTag(56); output.WriteUInt32(AudioDuration); }
      if (RecognizeText.Length != 0) { output.WriteRawTag(66); output.WriteString(RecognizeText); }
      if (IsFromServer) { output.WriteRawTag(72); output.WriteBool(IsFromServer); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // Each present field costs its tag byte plus its encoded size. For example, MessageId 300 is
      // a two-byte varint, so it adds 3 bytes. A SenderId of "abc" adds 5: the tag, a length byte
      // and three UTF-8 bytes. These conditions must mirror WriteTo's, or a buffer sized from this
      // count will not match the bytes written.
      if (MessageId != 0) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MessageId);
      if (SenderId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(SenderId);
      if (ReceiveId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ReceiveId);
      if (SendTime != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SendTime);
      if (AudioFile.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(AudioFile);
      if (ExtraParam.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ExtraParam);
      if (AudioDuration != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(AudioDuration);
      if (RecognizeText.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(RecognizeText);
      // A true bool costs one tag byte and one value byte.
      if (IsFromServer) size += 2;
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as AudioChatMessage);
    }

    public bool Equals(AudioChatMessage other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Strings are compared by value. The unknown fields take part too, so two messages that
      // differ only in unread fields are not equal.
      return ReferenceEquals(other, this) || MessageId == other.MessageId &&
        Equals(SenderId, other.SenderId) && Equals(ReceiveId, other.ReceiveId) &&
        SendTime == other.SendTime && Equals(AudioFile, other.AudioFile) &&
        Equals(ExtraParam, other.ExtraParam) && AudioDuration == other.AudioDuration &&
        Equals(RecognizeText, other.RecognizeText) && IsFromServer == other.IsFromServer &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // Default fields are skipped here just as in WriteTo, so two equal messages produce the same
      // hash.
      int hash = 1;
      if (MessageId != 0) hash ^= MessageId.GetHashCode();
      if (SenderId.Length != 0) hash ^= SenderId.GetHashCode();
      if (ReceiveId.Length != 0) hash ^= ReceiveId.GetHashCode();
      if (SendTime != 0) hash ^= SendTime.GetHashCode();
      if (AudioFile.Length != 0) hash ^= AudioFile.GetHashCode();
      if (ExtraParam.Length != 0) hash ^= ExtraParam.GetHashCode();
      if (AudioDuration != 0) hash ^= AudioDuration.GetHashCode();
      if (RecognizeText.Length != 0) hash ^= RecognizeText.GetHashCode();
      if (IsFromServer) hash ^= IsFromServer.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
