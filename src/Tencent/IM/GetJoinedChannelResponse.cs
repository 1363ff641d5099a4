/*
 * Carries a success flag and a list of channel names, and moves them to and from the protobuf wire
 * format. MergeFrom(CodedInputStream) fills the flag from tag 8 and appends one name for each tag
 * 18. WriteTo and CalculateSize follow the same order and skip a false flag and an empty list, so
 * an all-default instance writes only its unknown fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// GetJoinedChannelResponse of client_proto/TencentIM.proto (package Tencent.IM): bool chat_result,
  /// repeated string channel_list.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class GetJoinedChannelResponse : pb::IMessage<GetJoinedChannelResponse> {
    private static readonly pb::MessageParser<GetJoinedChannelResponse> _parser = new pb::MessageParser<GetJoinedChannelResponse>(() => new GetJoinedChannelResponse());
    /// <summary>
    /// Tag 18 is field 2, length-delimited; each channel name gets its own tag, length and UTF-8
    /// bytes.
    /// </summary>
    private static readonly pb::FieldCodec<string> _channelListCodec = pb::FieldCodec.ForString(18);
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<GetJoinedChannelResponse> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[15]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public bool ChatResult { get; set; }
    public pbc::RepeatedField<string> ChannelList { get; } = new pbc::RepeatedField<string>();

    public GetJoinedChannelResponse Clone() {
      var copy = new GetJoinedChannelResponse();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(GetJoinedChannelResponse other) {
      if (other == null) {
        return;
      }
      // Only a true value is copied, so merging never turns an existing true back to false.
      if (other.ChatResult) ChatResult = true;
      // Names are appended, and duplicates are kept rather than filtered.
      ChannelList.Add(other.ChannelList);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 8: ChatResult = input.ReadBool(); break;
          // Each tag-18 occurrence adds one entry, and the order on the wire is kept.
          case 18: ChannelList.AddEntriesFrom(input, _channelListCodec); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ChatResult) { output.WriteRawTag(8); output.WriteBool(ChatResult); }
      ChannelList.WriteTo(output, _channelListCodec);
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // One tag byte plus one byte for the bool.
      if (ChatResult) size += 2;
      // For the names "a" and "bc" this adds (1+1+1) + (1+1+2) = 7 bytes.
      size += ChannelList.CalculateSize(_channelListCodec);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as GetJoinedChannelResponse);
    }

    public bool Equals(GetJoinedChannelResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The list comparison is element by element, so the same names in a different order are not
      // equal.
      return ReferenceEquals(other, this) || ChatResult == other.ChatResult &&
        Equals(ChannelList, other.ChannelList) && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ChatResult) hash ^= ChatResult.GetHashCode();
      // The list's hash is always mixed in, even when the list is empty.
      hash ^= ChannelList.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
