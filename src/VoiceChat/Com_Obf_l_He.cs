/*
 * Reports an upload with its code, path, file id and audit result.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void UploadFileAuditCallback(int code, string filepath, string fileid, string auditResult);
}
