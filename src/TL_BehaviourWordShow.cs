/*
 * Sends the clip's integer list to Lua as one ShowWord event per interval, then ShowWordEnd. The
 * pause handler also sends ShowWordEnd once the clip is within 0.0001 s of its end. Init copies
 * the interval and list reference and primes the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class TL_BehaviourWordShow : PlayableBehaviour
{
    private int m_iCurrentIndex;
    public float m_fWordShowIntervalTime;
    private float m_fTimer;

    public List<int> m_kNodeList = new List<int>();

    public void Init(TL_ClipWordShow wordShowAsset)
    {
        m_kNodeList = wordShowAsset.m_kWordShowList;
        m_fWordShowIntervalTime = wordShowAsset.m_fDuration;
        m_iCurrentIndex = 0;
        // Starting the timer at the interval makes the first frame fire a cue. Example with 0.3 s
        // and [4, 7]: 4 goes out on the first frame, 7 about 0.3 s later, and ShowWordEnd 0.6 s in
        // and every 0.3 s after.
        m_fTimer = m_fWordShowIntervalTime;

    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (playable.GetTime() >= playable.GetDuration() - 0.0001f)
        {
            if (Application.isPlaying)
            {
                // 发送文字显示结束消息
                LA_LuaBridge.DoLuaLCEvent("LC_ModuleId.CScriptToLua", "LC_NotifyId.CScriptToLua.ShowWordEnd");
            }
        }
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        m_fTimer += info.deltaTime * Time.timeScale;

        if (m_fTimer >= m_fWordShowIntervalTime)
        {
            m_fTimer = 0.0f;

            // Editor previews advance the timer but send no messages.
            if (Application.isPlaying)
            {
                // 强制下次更新调用Update
                HappyEngine.Base.SingletonMonoBehaviour<LA_LuaManager>.Instance.UpdateForce();

                // The forced update is requested on every cue, including each end event.
                if (m_iCurrentIndex < m_kNodeList.Count)
                {
                    int stAtlastItemIndex = m_kNodeList[m_iCurrentIndex];
                    // 发送消息
                    LA_LuaBridge.DoLuaLCEvent("LC_ModuleId.CScriptToLua", "LC_NotifyId.CScriptToLua.ShowWord", stAtlastItemIndex);
                    // The index moves on after the read, so the first cue sends element 0.
                    m_iCurrentIndex += 1;
                }
                else
                {
                    // 全部显示完毕
                    LA_LuaBridge.DoLuaLCEvent("LC_ModuleId.CScriptToLua", "LC_NotifyId.CScriptToLua.ShowWordEnd");
                }
            }
        }
    }
}
