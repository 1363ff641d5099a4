/*
 * Sets the alpha of a CinemachineStoryboard on the main virtual camera each frame from the weights
 * of active TL_BehaviourEffect clips. If that camera has no storyboard, one is added on first use.
 * The track has no binding, so every frame targets whatever TL_MixerUtils.GetMainVirtualCamera
 * returns.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
public class TL_MixerCameraEffect_Strength : PlayableBehaviour
{
    public override void ProcessFrame(Playable playable, FrameData info, object
        playerData)
    {
        base.ProcessFrame(playable, info, playerData);
        var vc = TL_MixerUtils.GetMainVirtualCamera();
        var storyboard = vc.GetComponent<CinemachineStoryboard>();
        if (storyboard == null)
        {
            storyboard = vc.gameObject.AddComponent<CinemachineStoryboard>();
        }
        // Stays 0 when no type-0 effect clip has positive weight, so the overlay disappears
        // between clips. For example, weight 0.3 on input 0 and 0.7 on input 1 give an alpha of
        // 0.7, not 1.0.
        float strength = 0.0f;
        int inputCount = playable.GetInputCount();
        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);
            if (inputWeight <= 0f)
                continue;
            if (playable.GetInput(i).GetPlayableType() != typeof(TL_BehaviourEffect))
                continue;
            ScriptPlayable<TL_BehaviourEffect> inputPlayable = (ScriptPlayable
                <TL_BehaviourEffect>)playable.GetInput(i);
            TL_BehaviourEffect input = inputPlayable.GetBehaviour();
            if (input == null)
            {
                continue;
            }
            // Only clips whose m_uEffectType is 0 feed the alpha; if several qualify, the last input
            // index wins rather than summing.
            if (input.m_uEffectType != 0)
            {
                continue;
            }
            strength = inputWeight;
        }

        storyboard.m_Alpha = strength;
    }
}
