/*
 * Reports an upload with its code, local path and file id.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void UploadFileCallback(int code, string filepath, string fileid);
}
