/*
 * Streams recognition output: code, file id, path, text, slice type and index.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void StreamingRecognitionCallback(int code, string fileid, string filepath, string result, int slice_type, int index);
}
