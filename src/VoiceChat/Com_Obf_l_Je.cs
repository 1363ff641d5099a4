/*
 * Returns a speech translation as code, file id, result, audit result and target text.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void SpeechTranslateCallback(int code, string fileid, string result, string auditResult, string targetText);
}
