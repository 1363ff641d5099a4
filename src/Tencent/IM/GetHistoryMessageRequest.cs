/*
 * Holds a history query, made of a target id string and four uint32 values (chat type, start
 * message id, count and direction), and converts it to and from protobuf bytes.
 * MergeFrom(CodedInputStream) sets each field from its tag and keeps unrecognised tags in
 * _unknownFields. WriteTo emits the non-default fields in field-number order and then the unknown
 * fields, and CalculateSize counts the same bytes. A zero in any uint32 field, like an empty
 * TargetId, is not written and reads back as the default, so zero and unset cannot be told apart
 * on the wire.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// GetHistoryMessageRequest of client_proto/TencentIM.proto (package Tencent.IM): string target_id,
  /// uint32 chat_type, uint32 start_message_id, uint32 count, uint32 direction.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class GetHistoryMessageRequest : pb::IMessage<GetHistoryMessageRequest> {
    private static readonly pb::MessageParser<GetHistoryMessageRequest> _parser = new pb::MessageParser<GetHistoryMessageRequest>(() => new GetHistoryMessageRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<GetHistoryMessageRequest> Parser { get { return _parser; } }
    /// <summary>
    /// Takes the descriptor at position 34 of TencentIMReflection's message list, so this index has
    /// to stay in step with that list.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[34]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    private string targetId_ = "";
    /// <summary>
    /// Null is rejected, so TargetId is never null and the Length checks below are enough; the
    /// empty string is the default and is not written.
    /// </summary>
    public string TargetId { get { return targetId_; } set { targetId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    public uint ChatType { get; set; }
    public uint StartMessageId { get; set; }
    public uint Count { get; set; }
    public uint Direction { get; set; }

    public GetHistoryMessageRequest Clone() {
      var copy = new GetHistoryMessageRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(GetHistoryMessageRequest other) {
      if (other == null) {
        return;
      }
      if (other.TargetId.Length != 0) TargetId = other.TargetId;
      if (other.ChatType != 0) ChatType = other.ChatType;
      if (other.StartMessageId != 0) StartMessageId = other.StartMessageId;
      if (other.Count != 0) Count = other.Count;
      // Like the other fields, Direction is copied only when it is non-zero, so a merge cannot
      // reset it to 0.
      if (other.Direction != 0) Direction = other.Direction;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 10: TargetId = input.ReadString(); break;
          case 16: ChatType = input.ReadUInt32(); break;
          case 24: StartMessageId = input.ReadUInt32(); break;
          case 32: Count = input.ReadUInt32(); break;
          // Tag 40 is field 5 with wire type 0 (varint): 5 times 8 plus 0.
          case 40: Direction = input.ReadUInt32(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (TargetId.Length != 0) { output.WriteRawTag(10); output.WriteString(TargetId); }
      if (ChatType != 0) { output.WriteRawTag(16); output.WriteUInt32(ChatType); }
      if (StartMessageId != 0) { output.WriteRawTag(24); output.WriteUInt32(StartMessageId); }
      if (Count != 0) { output.WriteRawTag(32); output.WriteUInt32(Count); }
      if (Direction != 0) { output.WriteRawTag(40); output.WriteUInt32(Direction); }
      // Unknown fields go last, after the known ones, so reading a message and writing it back
      // keeps the tags this class does not know.
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (TargetId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(TargetId);
      if (ChatType != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChatType);
      if (StartMessageId != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(StartMessageId);
      if (Count != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Count);
      // For example, Count 20 and Direction 1 add (1 + 1) + (1 + 1) = 4 bytes, since each value
      // fits in a single varint byte below 128.
      if (Direction != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Direction);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as GetHistoryMessageRequest);
    }

    public bool Equals(GetHistoryMessageRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Unknown fields count toward equality, so two queries with the same known values but
      // different extra tags are not equal.
      return ReferenceEquals(other, this) || Equals(TargetId, other.TargetId) && ChatType == other.ChatType &&
        StartMessageId == other.StartMessageId && Count == other.Count && Direction == other.Direction &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (TargetId.Length != 0) hash ^= TargetId.GetHashCode();
      if (ChatType != 0) hash ^= ChatType.GetHashCode();
      if (StartMessageId != 0) hash ^= StartMessageId.GetHashCode();
      if (Count != 0) hash ^= Count.GetHashCode();
      // Hashing starts at 1 and XORs in only non-default fields, so a query with every field at
      // its default and no unknown fields hashes to 1.
      if (Direction != 0) hash ^= Direction.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
