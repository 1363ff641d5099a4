/*
 * Builds the protobuf file descriptor for the Tencent.IM chat messages and exposes it through the
 * Descriptor property. The static constructor decodes a base64 text into the serialized descriptor
 * bytes. It hands those bytes to FileDescriptor.FromGeneratedCode, together with one
 * GeneratedClrTypeInfo per message, which binds each descriptor message to its CLR type, its
 * parser and its property names. The runtime pairs these entries with the message declarations by
 * position, so their order and the order of each property-name array must follow the descriptor
 * bytes. Most requests have a matching response whose first property is ChatResult.
 */
using Google.Protobuf.Reflection;
using pbr = global::Google.Protobuf.Reflection;

namespace Tencent.IM {

  /// <summary>Holder for reflection information generated from client_proto/TencentIM.proto</summary>
  public static class TencentIMReflection {
    #region Descriptor
    /// <summary>File descriptor for client_proto/TencentIM.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field filled by the static constructor. C# runs that constructor before the
      // first access to any static member, so callers never see the field before it is assigned.
      // If the constructor throws, every later access raises TypeInitializationException instead
      // of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only once, in the static constructor. Nothing else in this class writes it, so
    /// after a successful type initialization it holds the same FileDescriptor for the life of the
    /// application domain.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this constructor at most once per application domain and blocks other threads
    /// until it finishes. That gives one shared descriptor without explicit locking. It also means
    /// a failure here, such as malformed base64 or a type-info list that does not line up with the
    /// bytes, breaks every use of this class.
    /// </summary>
    static TencentIMReflection() {
      // The string pieces are joined with no separators and then decoded as one base64 block, so
      // the split points have no meaning. Any schema change has to replace the whole text rather
      // than edit single pieces. Convert.FromBase64String throws FormatException on malformed
      // input, and that would surface as the type-initialization failure described above.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChxjbGllbnRfcHJvdG8vVGVuY2VudElNLnByb3RvEgpUZW5jZW50LklNIoUB",
            "Cg9UZXh0Q2hhdE1lc3NhZ2USEgoKbWVzc2FnZV9pZBgBIAEoCRIRCglzZW5k",
            "ZXJfaWQYAiABKAkSEgoKcmVjZWl2ZV9pZBgDIAEoCRIRCglzZW5kX3RpbWUY",
            "BCABKAQSDwoHY29udGVudBgFIAEoCRITCgtleHRyYV9wYXJhbRgGIAEoCSLR",
            "AQoQQXVkaW9DaGF0TWVzc2FnZRISCgptZXNzYWdlX2lkGAEgASgJEhEKCXNl",
            "bmRlcl9pZBgCIAEoCRISCgpyZWNlaXZlX2lkGAMgASgJEhEKCXNlbmRfdGlt",
            "ZRgEIAEoBBISCgphdWRpb19maWxlGAUgASgJEhMKC2V4dHJhX3BhcmFtGAYg",
            "ASgJEhYKDmF1ZGlvX2R1cmF0aW9uGAcgASgNEhYKDnJlY29nbml6ZV90ZXh0",
            "GAggASgJEhYKDmlzX2Zyb21fc2VydmVyGAkgASgIIisKF0pvaW5NdWx0aUNo",
            "YW5uZWxSZXF1ZXN0EhAKCGNoYW5uZWxzGAEgAygJIi8KGEpvaW5NdWx0aUNo",
            "YW5uZWxSZXNwb25zZRITCgtjaGF0X3Jlc3VsdBgBIAEoCCJEChhOb3RpZnlO",
            "ZXdUZXh0Q2hhdE1lc3NhZ2USKAoDbXNnGAEgASgLMhsuVGVuY2VudC5JTS5U",
            "ZXh0Q2hhdE1lc3NhZ2UiQgoVTm90aWZ5TmV3QXVkaW9NZXNzYWdlEikKA21z",
            "ZxgBIAEoCzIcLlRlbmNlbnQuSU0uQXVkaW9DaGF0TWVzc2FnZSIZChdMZWF2",
            "ZUFsbENoYW5uZWxzUmVxdWVzdCIuChdMZWF2ZUFsbENoYW5uZWxSZXNwb25z",
            "ZRITCgtjaGF0X3Jlc3VsdBgBIAEoCCIrChdTd2l0Y2hUb0NoYW5uZWxzUmVx",
            "dWVzdBIQCghjaGFubmVscxgBIAMoCSIvChhTd2l0Y2hUb0NoYW5uZWxzUmVz",
            "cG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgiKAoSSm9pbkNoYW5uZWxSZXF1",
            "ZXN0EhIKCmNoYW5uZWxfaWQYASABKAkiPgoTSm9pbkNoYW5uZWxSZXNwb25z",
            "ZRITCgtjaGF0X3Jlc3VsdBgBIAEoCBISCgpjaGFubmVsX2lkGAIgASgJIigK",
            "ElF1aXRDaGFubmVsUmVxdWVzdBISCgpjaGFubmVsX2lkGAEgASgJIj4KE1F1",
            "aXRDaGFubmVsUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgSEgoKY2hh",
            "bm5lbF9pZBgCIAEoCSIZChdHZXRKb2luZWRDaGFubmVsUmVxdWVzdCJFChhH",
            "ZXRKb2luZWRDaGFubmVsUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgS",
            "FAoMY2hhbm5lbF9saXN0GAIgAygJImkKGlNlbmRUZXh0Q2hhdE1lc3NhZ2VS",
            "ZXF1ZXN0EhIKCnJlY2VpdmVfaWQYASABKAkSEQoJY2hhdF90eXBlGAIgASgN",
            "Eg8KB2NvbnRlbnQYAyABKAkSEwoLZXh0cmFfcGFyYW0YBCABKAkiXAobU2Vu",
            "ZFRleHRDaGF0TWVzc2FnZVJlc3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgI",
            "EigKA21zZxgCIAEoCzIbLlRlbmNlbnQuSU0uVGV4dENoYXRNZXNzYWdlIlgK",
            "I1Jvb21IaXN0b3J5TWVzc2FnZUZyb21TZXJ2ZXJSZXF1ZXN0Eg8KB3Jvb21f",
            "aWQYASABKAkSDQoFY291bnQYAiABKA0SEQoJZGlyZWN0aW9uGAMgASgNIqAB",
            "CiRSb29tSGlzdG9yeU1lc3NhZ2VGcm9tU2VydmVyUmVzcG9uc2USEwoLY2hh",
            "dF9yZXN1bHQYASABKAgSLQoIbXNnX2xpc3QYAiADKAsyGy5UZW5jZW50LklN",
            "LlRleHRDaGF0TWVzc2FnZRI0Cg5hdWRpb19tc2dfbGlzdBgDIAMoCzIcLlRl",
            "bmNlbnQuSU0uQXVkaW9DaGF0TWVzc2FnZSJsChdTdGFydFJlY29yZEF1ZGlv",
            "UmVxdWVzdBISCgpyZWNlaXZlX2lkGAEgASgJEhEKCWNoYXRfdHlwZRgCIAEo",
            "DRITCgtleHRyYV9wYXJhbRgDIAEoCRIVCg1yZWNvZ25pemVUZXh0GAQgASgI",
            "Ii8KGFN0YXJ0UmVjb3JkQXVkaW9SZXNwb25zZRITCgtjaGF0X3Jlc3VsdBgB",
            "IAEoCCIfCh1TdG9wUmVjb3JkQW5kU2VuZEF1ZGlvUmVxdWVzdCJgCh5TdG9w",
            "UmVjb3JkQW5kU2VuZEF1ZGlvUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASAB",
            "KAgSKQoDbXNnGAIgASgLMhwuVGVuY2VudC5JTS5BdWRpb0NoYXRNZXNzYWdl",
            "IhoKGENhbmNlbFJlY29yZEF1ZGlvUmVxdWVzdCIwChlDYW5jZWxSZWNvcmRB",
            "dWRpb1Jlc3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgIIiYKEFBsYXlBdWRp",
            "b1JlcXVlc3QSEgoKYXVkaW9fZmlsZRgBIAEoCSIoChFQbGF5QXVkaW9SZXNw",
            "b25zZRITCgtjaGF0X3Jlc3VsdBgBIAEoCCISChBTdG9wQXVkaW9SZXF1ZXN0",
            "IigKEVN0b3BBdWRpb1Jlc3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgIIkkK",
            "FFRyYW5zbGF0ZVRleHRSZXF1ZXN0EgwKBHRleHQYASABKAkSEQoJZGVzdF9j",
            "b2RlGAIgASgNEhAKCHNyY19jb2RlGAMgASgNIjoKFVRyYW5zbGF0ZVRleHRS",
            "ZXNwb25zZRITCgtjaGF0X3Jlc3VsdBgBIAEoCBIMCgR0ZXh0GAIgASgJIkQK",
            "IlNldFJvb21IaXN0b3J5TWVzc2FnZVN3aXRjaFJlcXVlc3QSEAoIY2hhbm5l",
            "bHMYASADKAkSDAoEc2F2ZRgCIAEoCCI6CiNTZXRSb29tSGlzdG9yeU1lc3Nh",
            "Z2VTd2l0Y2hSZXNwb25zZRITCgtjaGF0X3Jlc3VsdBgBIAEoCCJ8ChhHZXRI",
            "aXN0b3J5TWVzc2FnZVJlcXVlc3QSEQoJdGFyZ2V0X2lkGAEgASgJEhEKCWNo",
            "YXRfdHlwZRgCIAEoDRIYChBzdGFydF9tZXNzYWdlX2lkGAMgASgNEg0KBWNv",
            "dW50GAQgASgNEhEKCWRpcmVjdGlvbhgFIAEoDSLPAQoZR2V0SGlzdG9yeU1l",
            "c3NhZ2VSZXNwb25zZRITCgtjaGF0X3Jlc3VsdBgBIAEoCBIRCgl0YXJnZXRf",
            "aWQYAiABKAkSEgoKcmVtYWluX2NudBgDIAEoDRItCghtc2dfbGlzdBgEIAMo",
            "CzIbLlRlbmNlbnQuSU0uVGV4dENoYXRNZXNzYWdlEjQKDmF1ZGlvX21zZ19s",
            "aXN0GAUgAygLMhwuVGVuY2VudC5JTS5BdWRpb0NoYXRNZXNzYWdlEhEKCWNo",
            "YXRfdHlwZRgGIAEoDSJsChtEZWxldGVIaXN0b3J5TWVzc2FnZVJlcXVlc3QS",
            "EQoJdGFyZ2V0X2lkGAEgASgJEhEKCWNoYXRfdHlwZRgCIAEoDRIYChBzdGFy",
            "dF9tZXNzYWdlX2lkGAMgASgNEg0KBWNvdW50GAQgASgNIkYKHERlbGV0ZUhp",
            "c3RvcnlNZXNzYWdlUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgSEQoJ",
            "Y2hhdF90eXBlGAIgASgNIm0KG1NlbmRBdWRpb0NoYXRNZXNzYWdlUmVxdWVz",
            "dBISCgphdWRpb19maWxlGAEgASgJEhIKCnJlY2VpdmVfaWQYAiABKAkSEQoJ",
            "Y2hhdF90eXBlGAMgASgNEhMKC2V4dHJhX3BhcmFtGAQgASgJIkYKHFNlbmRB",
            "dWRpb0NoYXRNZXNzYWdlUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgS",
            "EQoJY2hhdF90eXBlGAIgASgNQgJIA2IGcHJvdG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(TextChatMessage), TextChatMessage.Parser, new[]{ "MessageId", "SenderId", "ReceiveId", "SendTime", "Content", "ExtraParam" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(AudioChatMessage), AudioChatMessage.Parser, new[]{ "MessageId", "SenderId", "ReceiveId", "SendTime", "AudioFile", "ExtraParam", "AudioDuration", "RecognizeText", "IsFromServer" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(JoinMultiChannelRequest), JoinMultiChannelRequest.Parser, new[]{ "Channels" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(JoinMultiChannelResponse), JoinMultiChannelResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(NotifyNewTextChatMessage), NotifyNewTextChatMessage.Parser, new[]{ "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(NotifyNewAudioMessage), NotifyNewAudioMessage.Parser, new[]{ "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(LeaveAllChannelsRequest), LeaveAllChannelsRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(LeaveAllChannelResponse), LeaveAllChannelResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SwitchToChannelsRequest), SwitchToChannelsRequest.Parser, new[]{ "Channels" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SwitchToChannelsResponse), SwitchToChannelsResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(JoinChannelRequest), JoinChannelRequest.Parser, new[]{ "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(JoinChannelResponse), JoinChannelResponse.Parser, new[]{ "ChatResult", "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(QuitChannelRequest), QuitChannelRequest.Parser, new[]{ "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(QuitChannelResponse), QuitChannelResponse.Parser, new[]{ "ChatResult", "ChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(GetJoinedChannelRequest), GetJoinedChannelRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(GetJoinedChannelResponse), GetJoinedChannelResponse.Parser, new[]{ "ChatResult", "ChannelList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SendTextChatMessageRequest), SendTextChatMessageRequest.Parser, new[]{ "ReceiveId", "ChatType", "Content", "ExtraParam" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SendTextChatMessageResponse), SendTextChatMessageResponse.Parser, new[]{ "ChatResult", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(RoomHistoryMessageFromServerRequest), RoomHistoryMessageFromServerRequest.Parser, new[]{ "RoomId", "Count", "Direction" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(RoomHistoryMessageFromServerResponse), RoomHistoryMessageFromServerResponse.Parser, new[]{ "ChatResult", "MsgList", "AudioMsgList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(StartRecordAudioRequest), StartRecordAudioRequest.Parser, new[]{ "ReceiveId", "ChatType", "ExtraParam", "RecognizeText" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(StartRecordAudioResponse), StartRecordAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(StopRecordAndSendAudioRequest), StopRecordAndSendAudioRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(StopRecordAndSendAudioResponse), StopRecordAndSendAudioResponse.Parser, new[]{ "ChatResult", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(CancelRecordAudioRequest), CancelRecordAudioRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(CancelRecordAudioResponse), CancelRecordAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PlayAudioRequest), PlayAudioRequest.Parser, new[]{ "AudioFile" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PlayAudioResponse), PlayAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(StopAudioRequest), StopAudioRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(StopAudioResponse), StopAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(TranslateTextRequest), TranslateTextRequest.Parser, new[]{ "Text", "DestCode", "SrcCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(TranslateTextResponse), TranslateTextResponse.Parser, new[]{ "ChatResult", "Text" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SetRoomHistoryMessageSwitchRequest), SetRoomHistoryMessageSwitchRequest.Parser, new[]{ "Channels", "Save" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SetRoomHistoryMessageSwitchResponse), SetRoomHistoryMessageSwitchResponse.Parser, new[]{ "ChatResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(GetHistoryMessageRequest), GetHistoryMessageRequest.Parser, new[]{ "TargetId", "ChatType", "StartMessageId", "Count", "Direction" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(GetHistoryMessageResponse), GetHistoryMessageResponse.Parser, new[]{ "ChatResult", "TargetId", "RemainCnt", "MsgList", "AudioMsgList", "ChatType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(DeleteHistoryMessageRequest), DeleteHistoryMessageRequest.Parser, new[]{ "TargetId", "ChatType", "StartMessageId", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(DeleteHistoryMessageResponse), DeleteHistoryMessageResponse.Parser, new[]{ "ChatResult", "ChatType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SendAudioChatMessageRequest), SendAudioChatMessageRequest.Parser, new[]{ "AudioFile", "ReceiveId", "ChatType", "ExtraParam" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SendAudioChatMessageResponse), SendAudioChatMessageResponse.Parser, new[]{ "ChatResult", "ChatType" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
