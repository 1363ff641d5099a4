/*
 * Stands for a request with no fields of its own. It only carries the unknown fields it is given:
 * it reads them in, merges them, writes them back and compares them. A fresh instance has null
 * unknown fields, so it serializes to an empty payload and equals any other fresh instance.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// StopRecordAndSendAudioRequest of client_proto/TencentIM.proto (package Tencent.IM), a message
  /// without fields.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class StopRecordAndSendAudioRequest : pb::IMessage<StopRecordAndSendAudioRequest> {
    private static readonly pb::MessageParser<StopRecordAndSendAudioRequest> _parser = new pb::MessageParser<StopRecordAndSendAudioRequest>(() => new StopRecordAndSendAudioRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<StopRecordAndSendAudioRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[22]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public StopRecordAndSendAudioRequest Clone() {
      var copy = new StopRecordAndSendAudioRequest();
      copy.MergeFrom(this);
      return copy;
    }

    /// <summary>
    /// Merging just combines the two unknown-field sets, and a null other changes nothing.
    /// </summary>
    public void MergeFrom(StopRecordAndSendAudioRequest other) {
      if (other == null) {
        return;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Every tag falls through to the default branch and is kept.
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Nothing is written when no unknown fields have been read.
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as StopRecordAndSendAudioRequest);
    }

    public bool Equals(StopRecordAndSendAudioRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // The hash is 1 for an instance with no unknown fields.
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
