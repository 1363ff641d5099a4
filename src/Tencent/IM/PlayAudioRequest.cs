/*
 * Holds one string, audio_file, as protobuf field 1 and moves it between object form and wire
 * bytes. MergeFrom(CodedInputStream) fills it from tags, and WriteTo and CalculateSize must agree
 * byte for byte. The empty string doubles as "not set", so an empty path is never written and
 * never overwrites another value on merge.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {
  /// <summary>
  /// PlayAudioRequest of client_proto/TencentIM.proto (package Tencent.IM): string audio_file.
  /// Fields at their defaults are not written.
  /// </summary>
  public sealed class PlayAudioRequest : pb::IMessage<PlayAudioRequest> {
    private static readonly pb::MessageParser<PlayAudioRequest> _parser = new pb::MessageParser<PlayAudioRequest>(() => new PlayAudioRequest());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<PlayAudioRequest> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor { get { return TencentIMReflection.Descriptor.MessageTypes[26]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    /// <summary>
    /// Starts as "" so the Length checks below never see null; the setter rejects null through
    /// CheckNotNull, which throws.
    /// </summary>
    private string audioFile_ = "";
    public string AudioFile { get { return audioFile_; } set { audioFile_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }

    public PlayAudioRequest Clone() {
      var copy = new PlayAudioRequest();
      copy.MergeFrom(this);
      return copy;
    }

    public void MergeFrom(PlayAudioRequest other) {
      if (other == null) {
        return;
      }
      // An empty other.AudioFile leaves the current value, so a merge cannot clear it.
      if (other.AudioFile.Length != 0) AudioFile = other.AudioFile;
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Tag 10 is field 1, length-delimited; if it appears twice, the last value wins.
          case 10: AudioFile = input.ReadString(); break;
          default: _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input); break;
        }
      }
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (AudioFile.Length != 0) { output.WriteRawTag(10); output.WriteString(AudioFile); }
      _unknownFields?.WriteTo(output);
    }

    public int CalculateSize() {
      int size = 0;
      // For "a.wav" this is 1 tag byte + 1 length byte + 5 UTF-8 bytes = 7.
      if (AudioFile.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(AudioFile);
      return size + (_unknownFields == null ? 0 : _unknownFields.CalculateSize());
    }

    public override bool Equals(object other) {
      return Equals(other as PlayAudioRequest);
    }

    public bool Equals(PlayAudioRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      return ReferenceEquals(other, this) || Equals(AudioFile, other.AudioFile) &&
        Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Skipping the empty string keeps the hash of an unset field equal to that of a fresh
      // instance, which Equals also treats as equal.
      if (AudioFile.Length != 0) hash ^= AudioFile.GetHashCode();
      return hash ^ (_unknownFields == null ? 0 : _unknownFields.GetHashCode());
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
  }
}
