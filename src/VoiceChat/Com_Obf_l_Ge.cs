/*
 * Reports a stream upload with its code, local path and file id.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void StreamUploadCallback(int code, string filepath, string fileid);
}
