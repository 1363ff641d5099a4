/*
 * Carries one string, channel_id, as protobuf field 1 and converts it to and from wire bytes.
 * Reading dispatches on the tag. Writing emits the field only when it is non-empty, followed by
 * any retained unknown fields. CalculateSize mirrors WriteTo so a caller can size a buffer before
 * writing, and an empty ChannelId is treated everywhere as absent.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// QuitChannelRequest of client_proto/TencentIM.proto (package Tencent.IM): string channel_id.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class QuitChannelRequest : pb::IMessage<QuitChannelRequest> {
    private static readonly pb::MessageParser<QuitChannelRequest> _parser = new pb::MessageParser<QuitChannelRequest>(() => new QuitChannelRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<QuitChannelRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[12]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    /// <summary>
    /// Set to "" at the start so ChannelId.Length is always safe to read; assigning null through
    /// the property throws from CheckNotNull.
    /// </summary>
    private string channelId_ = "";
    public string ChannelId { get { return channelId_; } set { channelId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public QuitChannelRequest Clone() {
      var copy = new QuitChannelRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(QuitChannelRequest other) {
      if (other == null) {
        return;
      }
      // Only a non-empty id is copied, so merging a default request leaves this one unchanged.
      if (other.ChannelId.Length != 0) ChannelId = other.ChannelId;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tag 10 is field 1, wire type 2; a repeated occurrence overwrites the earlier value.
          case 10: ChannelId = input.ReadString(); break;
          // Unrecognised tags are stored in _unknownFields, so bytes this class has no case for
          // survive a parse-and-write round trip.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ChannelId.Length != 0) { output.WriteRawTag(10); output.WriteString(ChannelId); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // For the id "room7" this is 1 tag byte + 1 length byte + 5 bytes = 7.
      if (ChannelId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelId);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as QuitChannelRequest);
    }

    public bool Equals(QuitChannelRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Strings compare by value, and && binds before ||.
      return ReferenceEquals(other, this) || Equals(ChannelId, other.ChannelId) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ChannelId.Length != 0) hash ^= ChannelId.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
