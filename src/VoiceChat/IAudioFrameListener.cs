/*
 * Receives start, pause, resume, stop and error notices, each carrying an AudioFrame, and errors
 * also carry a message.
 */
using UnityEngine;

namespace VoiceChat
{
    public interface IAudioFrameListener
    { 
        void OnStart(AudioFrame user_info);
        void OnError(AudioFrame user_info, string error);   
        void OnResume(AudioFrame user_info); 
        void OnStop(AudioFrame user_info);
        void OnPause(AudioFrame user_info);

    }
}
