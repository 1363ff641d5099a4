/*
 * Encodes a request with a string room_id (field 1) and two uint32 values, count (field 2) and
 * direction (field 3), as protobuf. Zero and the empty string mean "not set" throughout: WriteTo,
 * CalculateSize and GetHashCode skip them, and MergeFrom never lets them overwrite a value.
 * Parsing loops over tags until the stream ends and sends unmatched tags to an unknown-field set,
 * which WriteTo appends after the known fields.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// RoomHistoryMessageFromServerRequest of client_proto/TencentIM.proto (package Tencent.IM): string
  /// room_id, uint32 count, uint32 direction.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class RoomHistoryMessageFromServerRequest : pb::IMessage<RoomHistoryMessageFromServerRequest> {
    private static readonly pb::MessageParser<RoomHistoryMessageFromServerRequest> _parser = new pb::MessageParser<RoomHistoryMessageFromServerRequest>(() => new RoomHistoryMessageFromServerRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<RoomHistoryMessageFromServerRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[18]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    /// <summary>
    /// Starts as "" and the setter rejects null, so RoomId.Length is always defined.
    /// </summary>
    private string roomId_ = "";
    public string RoomId { get { return roomId_; } set { roomId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
    /// <summary>
    /// 0 is the default and is not sent, so the receiving side cannot tell an explicit 0 from an
    /// omitted value.
    /// </summary>
    public uint Count { get; set; }
    public uint Direction { get; set; }

    public RoomHistoryMessageFromServerRequest Clone() {
      var copy = new RoomHistoryMessageFromServerRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(RoomHistoryMessageFromServerRequest other) {
      if (other == null) {
        return;
      }
      if (other.RoomId.Length != 0) RoomId = other.RoomId;
      // A zero count is treated as absent, so merging a request with Count 0 keeps the current
      // Count.
      if (other.Count != 0) Count = other.Count;
      if (other.Direction != 0) Direction = other.Direction;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          case 10: RoomId = input.ReadString(); break;
          // Tag 16 is field 2 as a varint; tag 24 below is field 3 as a varint.
          case 16: Count = input.ReadUInt32(); break;
          case 24: Direction = input.ReadUInt32(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (RoomId.Length != 0) { output.WriteRawTag(10); output.WriteString(RoomId); }
      if (Count != 0) { output.WriteRawTag(16); output.WriteUInt32(Count); }
      if (Direction != 0) { output.WriteRawTag(24); output.WriteUInt32(Direction); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      if (RoomId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(RoomId);
      // ComputeUInt32Size gives the varint length: 1 byte below 128 and 2 bytes up to 16383. Count
      // 50 adds 2 bytes in total with the tag; Count 300 adds 3.
      if (Count != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Count);
      if (Direction != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Direction);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as RoomHistoryMessageFromServerRequest);
    }

    public bool Equals(RoomHistoryMessageFromServerRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // && binds tighter than ||, so the result is true for the same instance or when every field
      // and the unknown set match.
      return ReferenceEquals(other, this) || Equals(RoomId, other.RoomId) && Count == other.Count &&
        Direction == other.Direction && Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // A field enters the XOR only when it is not at its default, which matches Equals, since
      // Equals treats a default field the same as an unset one.
      if (RoomId.Length != 0) hash ^= RoomId.GetHashCode();
      if (Count != 0) hash ^= Count.GetHashCode();
      if (Direction != 0) hash ^= Direction.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
