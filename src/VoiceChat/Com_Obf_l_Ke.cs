/*
 * Returns translated target text with a result code.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void TextTranslateCallback(int code, string targetText);
}
