/*
 * Holds the protobuf file descriptor for the chat messages and ties each message class in this
 * namespace to its wire schema. The static constructor builds it once. It joins the Base64 chunks
 * and decodes them into the serialized descriptor. It then hands those bytes to
 * FileDescriptor.FromGeneratedCode along with a type-info tree that pairs each of the 34 message
 * classes with its parser and property names. Apart from TextChatMessage, AudioChatMessage and the
 * two Notify messages, the classes come in Request/Response pairs, and every Response lists
 * ChatResult as its first property.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace ChatProto
{
#region Messages
// Chat消息
public static class ChatProtoReflection {
	/// <summary>
	/// Assigned only in the static constructor, and the runtime runs that constructor before the
	/// first access to Descriptor, so a reader never sees it unset. If construction throws, for
	/// example a FormatException from malformed Base64 text, the runtime wraps it in a
	/// TypeInitializationException. Every later use of this class in the same process then throws
	/// again instead of retrying.
	/// </summary>
	static pbr::FileDescriptor descriptor;
	/// <summary>
	/// Read-only access to the single shared descriptor. Callers reach the message descriptors and
	/// their field metadata through it at runtime, for example through its MessageTypes list, which
	/// is in declaration order. That is the same order the type-info entries below must follow.
	/// </summary>
	public static pbr::FileDescriptor Descriptor { get { return descriptor; } }

	/// <summary>
	/// FromGeneratedCode takes three arguments: the descriptor bytes, the files this one depends
	/// on, and the CLR type map. The dependency array is empty, so every message type the schema
	/// refers to must be declared in this same descriptor for cross-linking to succeed. In the
	/// outer GeneratedClrTypeInfo, the two nulls declare no file-level enums and no extensions, and
	/// its array holds one entry per message. Each entry gives the CLR type, its static Parser, and
	/// the property names in field order. Its trailing nulls mean no oneofs, no nested enums and no
	/// nested types.
	/// </summary>
	static ChatProtoReflection() {
	// String.Concat joins the chunks before decoding, so the split points carry no meaning; only
	// the joined text has to be valid Base64. The entries below are matched to the descriptor's
	// messages by position, and each property-name array is matched to that message's fields by
	// position. Reordering, adding or removing a message or field on one side without the other
	// therefore breaks the mapping. LeaveAllChannelsRequest, StopRecordAndSendAudioRequest,
	// CancelRecordAudioRequest and StopAudioRequest pass null property names because they map no
	// fields.
	descriptor = pbr::FileDescriptor.FromGeneratedCode(global::System.Convert.FromBase64String(string.Concat(
			"ChZjbGllbnRfcHJvdG8veWltLnByb3RvEgVZTS5JTSKFAQoPVGV4dENoYXRN",
			"ZXNzYWdlEhIKCm1lc3NhZ2VfaWQYASABKAQSEQoJc2VuZGVyX2lkGAIgASgJ",
			"EhIKCnJlY2VpdmVfaWQYAyABKAkSEQoJc2VuZF90aW1lGAQgASgNEg8KB2Nv",
			"bnRlbnQYBSABKAkSEwoLZXh0cmFfcGFyYW0YBiABKAki0QEKEEF1ZGlvQ2hh",
			"dE1lc3NhZ2USEgoKbWVzc2FnZV9pZBgBIAEoBBIRCglzZW5kZXJfaWQYAiAB",
			"KAkSEgoKcmVjZWl2ZV9pZBgDIAEoCRIRCglzZW5kX3RpbWUYBCABKA0SEgoK",
			"YXVkaW9fZmlsZRgFIAEoCRITCgtleHRyYV9wYXJhbRgGIAEoCRIWCg5hdWRp",
			"b19kdXJhdGlvbhgHIAEoDRIWCg5yZWNvZ25pemVfdGV4dBgIIAEoCRIWCg5p",
			"c19mcm9tX3NlcnZlchgJIAEoCCIrChdKb2luTXVsdGlDaGFubmVsUmVxdWVz",
			"dBIQCghjaGFubmVscxgBIAMoCSIvChhKb2luTXVsdGlDaGFubmVsUmVzcG9u",
			"c2USEwoLY2hhdF9yZXN1bHQYASABKAgiPwoYTm90aWZ5TmV3VGV4dENoYXRN",
			"ZXNzYWdlEiMKA21zZxgBIAEoCzIWLllNLklNLlRleHRDaGF0TWVzc2FnZSI9",
			"ChVOb3RpZnlOZXdBdWRpb01lc3NhZ2USJAoDbXNnGAEgASgLMhcuWU0uSU0u",
			"QXVkaW9DaGF0TWVzc2FnZSIZChdMZWF2ZUFsbENoYW5uZWxzUmVxdWVzdCIu",
			"ChdMZWF2ZUFsbENoYW5uZWxSZXNwb25zZRITCgtjaGF0X3Jlc3VsdBgBIAEo",
			"CCIrChdTd2l0Y2hUb0NoYW5uZWxzUmVxdWVzdBIQCghjaGFubmVscxgBIAMo",
			"CSIvChhTd2l0Y2hUb0NoYW5uZWxzUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQY",
			"ASABKAgiKAoSSm9pbkNoYW5uZWxSZXF1ZXN0EhIKCmNoYW5uZWxfaWQYASAB",
			"KAkiKgoTSm9pbkNoYW5uZWxSZXNwb25zZRITCgtjaGF0X3Jlc3VsdBgBIAEo",
			"CCJpChpTZW5kVGV4dENoYXRNZXNzYWdlUmVxdWVzdBISCgpyZWNlaXZlX2lk",
			"GAEgASgJEhEKCWNoYXRfdHlwZRgCIAEoDRIPCgdjb250ZW50GAMgASgJEhMK",
			"C2V4dHJhX3BhcmFtGAQgASgJIlcKG1NlbmRUZXh0Q2hhdE1lc3NhZ2VSZXNw",
			"b25zZRITCgtjaGF0X3Jlc3VsdBgBIAEoCBIjCgNtc2cYAiABKAsyFi5ZTS5J",
			"TS5UZXh0Q2hhdE1lc3NhZ2UiWAojUm9vbUhpc3RvcnlNZXNzYWdlRnJvbVNl",
			"cnZlclJlcXVlc3QSDwoHcm9vbV9pZBgBIAEoCRINCgVjb3VudBgCIAEoDRIR",
			"CglkaXJlY3Rpb24YAyABKA0ilgEKJFJvb21IaXN0b3J5TWVzc2FnZUZyb21T",
			"ZXJ2ZXJSZXNwb25zZRITCgtjaGF0X3Jlc3VsdBgBIAEoCBIoCghtc2dfbGlz",
			"dBgCIAMoCzIWLllNLklNLlRleHRDaGF0TWVzc2FnZRIvCg5hdWRpb19tc2df",
			"bGlzdBgDIAMoCzIXLllNLklNLkF1ZGlvQ2hhdE1lc3NhZ2UibAoXU3RhcnRS",
			"ZWNvcmRBdWRpb1JlcXVlc3QSEgoKcmVjZWl2ZV9pZBgBIAEoCRIRCgljaGF0",
			"X3R5cGUYAiABKA0SEwoLZXh0cmFfcGFyYW0YAyABKAkSFQoNcmVjb2duaXpl",
			"VGV4dBgEIAEoCCIvChhTdGFydFJlY29yZEF1ZGlvUmVzcG9uc2USEwoLY2hh",
			"dF9yZXN1bHQYASABKAgiHwodU3RvcFJlY29yZEFuZFNlbmRBdWRpb1JlcXVl",
			"c3QiWwoeU3RvcFJlY29yZEFuZFNlbmRBdWRpb1Jlc3BvbnNlEhMKC2NoYXRf",
			"cmVzdWx0GAEgASgIEiQKA21zZxgCIAEoCzIXLllNLklNLkF1ZGlvQ2hhdE1l",
			"c3NhZ2UiGgoYQ2FuY2VsUmVjb3JkQXVkaW9SZXF1ZXN0IjAKGUNhbmNlbFJl",
			"Y29yZEF1ZGlvUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASABKAgiJgoQUGxh",
			"eUF1ZGlvUmVxdWVzdBISCgphdWRpb19maWxlGAEgASgJIigKEVBsYXlBdWRp",
			"b1Jlc3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgIIhIKEFN0b3BBdWRpb1Jl",
			"cXVlc3QiKAoRU3RvcEF1ZGlvUmVzcG9uc2USEwoLY2hhdF9yZXN1bHQYASAB",
			"KAgiSQoUVHJhbnNsYXRlVGV4dFJlcXVlc3QSDAoEdGV4dBgBIAEoCRIRCglk",
			"ZXN0X2NvZGUYAiABKA0SEAoIc3JjX2NvZGUYAyABKA0iOgoVVHJhbnNsYXRl",
			"VGV4dFJlc3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgIEgwKBHRleHQYAiAB",
			"KAkiRAoiU2V0Um9vbUhpc3RvcnlNZXNzYWdlU3dpdGNoUmVxdWVzdBIQCghj",
			"aGFubmVscxgBIAMoCRIMCgRzYXZlGAIgASgIIjoKI1NldFJvb21IaXN0b3J5",
			"TWVzc2FnZVN3aXRjaFJlc3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgIInwK",
			"GEdldEhpc3RvcnlNZXNzYWdlUmVxdWVzdBIRCgl0YXJnZXRfaWQYASABKAkS",
			"EQoJY2hhdF90eXBlGAIgASgNEhgKEHN0YXJ0X21lc3NhZ2VfaWQYAyABKA0S",
			"DQoFY291bnQYBCABKA0SEQoJZGlyZWN0aW9uGAUgASgNIsUBChlHZXRIaXN0",
			"b3J5TWVzc2FnZVJlc3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgIEhEKCXRh",
			"cmdldF9pZBgCIAEoCRISCgpyZW1haW5fY250GAMgASgNEigKCG1zZ19saXN0",
			"GAQgAygLMhYuWU0uSU0uVGV4dENoYXRNZXNzYWdlEi8KDmF1ZGlvX21zZ19s",
			"aXN0GAUgAygLMhcuWU0uSU0uQXVkaW9DaGF0TWVzc2FnZRIRCgljaGF0X3R5",
			"cGUYBiABKA0ibAobRGVsZXRlSGlzdG9yeU1lc3NhZ2VSZXF1ZXN0EhEKCXRh",
			"cmdldF9pZBgBIAEoCRIRCgljaGF0X3R5cGUYAiABKA0SGAoQc3RhcnRfbWVz",
			"c2FnZV9pZBgDIAEoDRINCgVjb3VudBgEIAEoDSJGChxEZWxldGVIaXN0b3J5",
			"TWVzc2FnZVJlc3BvbnNlEhMKC2NoYXRfcmVzdWx0GAEgASgIEhEKCWNoYXRf",
			"dHlwZRgCIAEoDUICSANiBnByb3RvMw==")),
		new pbr::FileDescriptor[] {},
		new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
		new pbr::GeneratedClrTypeInfo(typeof(TextChatMessage), TextChatMessage.Parser, new[]{ "MessageId", "SenderId", "ReceiveId", "SendTime", "Content", "ExtraParam" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(AudioChatMessage), AudioChatMessage.Parser, new[]{ "MessageId", "SenderId", "ReceiveId", "SendTime", "AudioFile", "ExtraParam", "AudioDuration", "RecognizeText", "IsFromServer" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(JoinChannelsRequest), JoinChannelsRequest.Parser, new[]{ "Channels" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(JoinChannelsResponse), JoinChannelsResponse.Parser, new[]{ "ChatResult" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(NotifyNewTextMessage), NotifyNewTextMessage.Parser, new[]{ "Msg" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(NotifyNewAudioMessage), NotifyNewAudioMessage.Parser, new[]{ "Msg" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(LeaveAllChannelsRequest), LeaveAllChannelsRequest.Parser, null, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(LeaveAllChannelsResponse), LeaveAllChannelsResponse.Parser, new[]{ "ChatResult" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(SwitchChannelsRequest), SwitchChannelsRequest.Parser, new[]{ "Channels" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(SwitchChannelsResponse), SwitchChannelsResponse.Parser, new[]{ "ChatResult" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(JoinChannelRequest), JoinChannelRequest.Parser, new[]{ "ChannelId" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(JoinChannelResponse), JoinChannelResponse.Parser, new[]{ "ChatResult" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(SendTextMessageRequest), SendTextMessageRequest.Parser, new[]{ "ReceiveId", "ChatType", "Content", "ExtraParam" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(SendTextMessageResponse), SendTextMessageResponse.Parser, new[]{ "ChatResult", "Msg" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(RoomHistoryRequest), RoomHistoryRequest.Parser, new[]{ "RoomId", "Count", "Direction" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(RoomHistoryResponse), RoomHistoryResponse.Parser, new[]{ "ChatResult", "MsgList", "AudioMsgList" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(StartRecordAudioRequest), StartRecordAudioRequest.Parser, new[]{ "ReceiveId", "ChatType", "ExtraParam", "RecognizeText" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(StartRecordAudioResponse), StartRecordAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(StopRecordAndSendAudioRequest), StopRecordAndSendAudioRequest.Parser, null, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(StopRecordAndSendAudioResponse), StopRecordAndSendAudioResponse.Parser, new[]{ "ChatResult", "Msg" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(CancelRecordAudioRequest), CancelRecordAudioRequest.Parser, null, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(CancelRecordAudioResponse), CancelRecordAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(PlayAudioRequest), PlayAudioRequest.Parser, new[]{ "AudioFile" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(PlayAudioResponse), PlayAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(StopAudioRequest), StopAudioRequest.Parser, null, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(StopAudioResponse), StopAudioResponse.Parser, new[]{ "ChatResult" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(TranslateTextRequest), TranslateTextRequest.Parser, new[]{ "Text", "DestCode", "SrcCode" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(TranslateTextResponse), TranslateTextResponse.Parser, new[]{ "ChatResult", "Text" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(SetRoomHistorySwitchRequest), SetRoomHistorySwitchRequest.Parser, new[]{ "Channels", "Save" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(SetRoomHistorySwitchResponse), SetRoomHistorySwitchResponse.Parser, new[]{ "ChatResult" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(GetHistoryMessageRequest), GetHistoryMessageRequest.Parser, new[]{ "TargetId", "ChatType", "StartMessageId", "Count", "Direction" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(GetHistoryMessageResponse), GetHistoryMessageResponse.Parser, new[]{ "ChatResult", "TargetId", "RemainCnt", "MsgList", "AudioMsgList", "ChatType" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(DeleteHistoryMessageRequest), DeleteHistoryMessageRequest.Parser, new[]{ "TargetId", "ChatType", "StartMessageId", "Count" }, null, null, null),
		new pbr::GeneratedClrTypeInfo(typeof(DeleteHistoryMessageResponse), DeleteHistoryMessageResponse.Parser, new[]{ "ChatResult", "ChatType" }, null, null, null)
		}));
	}
}
#endregion
}
