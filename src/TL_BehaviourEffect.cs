/*
 * Behaviour storing one effect-type value; it overrides no playback callbacks.
 */
using UnityEngine.Playables;

public class TL_BehaviourEffect : PlayableBehaviour
{
    public TL_ClipEffect.EffectType m_uEffectType;
}
