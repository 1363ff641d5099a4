/*
 * Reports a download with its code, serial number and file id.
 */
using UnityEngine;

namespace VoiceChat
{
    public delegate void DownloadFileCallback(int code, int serialNumber, string fileID);
}
