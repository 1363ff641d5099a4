/*
 * Steps through the clip's audio path list on a timer while the Timeline plays, sending each path
 * to Lua as a PlayAudio event and then PlayAudioEnd. Init must run before playback to copy the
 * interval and list and to reset the index and timer. The pause handler also sends PlayAudioEnd
 * once the clip has reached its duration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class TL_BehaviourPlayAudio : PlayableBehaviour
{
    private int m_iCurrentIndex;
    public float m_fPlayAudioIntervalTime;
    private float m_fTimer;

    public List<string> m_kAudioPathList;

    public void Init(TL_ClipPlayAudio playAudioAsset)
    {
        m_kAudioPathList = playAudioAsset.m_kAudioPathList;
        m_fPlayAudioIntervalTime = playAudioAsset.m_fDuration;
        m_iCurrentIndex = 0;
        m_fTimer = 0;
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (playable.GetTime() >= playable.GetDuration())
        {
            if (Application.isPlaying)
            {
                // 发送音效播放结束消息
                LA_LuaBridge.DoLuaLCEvent("LC_ModuleId.CScriptToLua", "LC_NotifyId.CScriptToLua.PlayAudioEnd");
            }
        }
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // The timer follows Time.timeScale, so cues slow down under a time-dilation clip. Example
        // with a 0.5 s interval and two paths: the first path goes out at 0.5 s, the second at 1.0
        // s and the end event at 1.5 s. The first cue waits a full interval because the timer
        // starts at 0.
        m_fTimer += info.deltaTime * Time.timeScale;

        if (m_fTimer >= m_fPlayAudioIntervalTime)
        {
            // The index is advanced after it is read. After the last path, each interval sends
            // PlayAudioEnd.
            m_fTimer = 0.0f;

            if (Application.isPlaying)
            {
                // 播放音效
                if (m_iCurrentIndex < m_kAudioPathList.Count)
                {
                    string audioPath = m_kAudioPathList[m_iCurrentIndex];
                    // 发送消息
                    LA_LuaBridge.DoLuaLCEvent("LC_ModuleId.CScriptToLua", "LC_NotifyId.CScriptToLua.PlayAudio", audioPath);
                    m_iCurrentIndex += 1;
                }
                else
                {
                    // 播放完毕
                    LA_LuaBridge.DoLuaLCEvent("LC_ModuleId.CScriptToLua", "LC_NotifyId.CScriptToLua.PlayAudioEnd");
                }
            }
        }
    }
}
