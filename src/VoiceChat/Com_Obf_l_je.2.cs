/*
 * Returns speech-to-text text and an audit result for a file id.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void SpeechToTextAuditCallback(int code, string fileid, string result, string auditResult);
}
