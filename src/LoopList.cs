using UIAnimation;
using UnityEngine;

/// <summary>
/// A looping UI list that plays one common trigger animation on its items at a time.
/// </summary>
public class LoopList : MonoBehaviour
{
    public enum EDirection { }
    public enum EAlign { }

    public CommonTriggerType m_eTriggerType;
    public bool m_bPlaying;

    public void PlayAnim(CommonTriggerType triggerType)
    {
        m_eTriggerType = triggerType;
        m_bPlaying = true;
    }

    /// <summary>
    /// Ends the animation; bRestart plays the same trigger again from its start.
    /// </summary>
    public void FinishAnim(bool bRestart)
    {
        m_bPlaying = false;
        if (bRestart)
            PlayAnim(m_eTriggerType);
    }
}
