using Cinemachine;
using HappyEngine.QualitySystem;
using UnityEngine;
using UnityEngine.Playables;
/// <summary>
/// Mixer for the effect track: sets the main virtual camera's storyboard alpha from the weight of
/// the active clip each frame.
/// </summary>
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
            // The storyboard is added on demand, so the first evaluated frame can add a component
            // to the camera.
            storyboard = vc.gameObject.AddComponent<CinemachineStoryboard>();
        }
        // With no weighted qualifying clip, alpha drops to 0, which hides the overlay between
        // clips.
        float strength = 0.0f;
        int inputCount = playable.GetInputCount();
        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);
            if (inputWeight <= 0f)
                continue;
            if (playable.GetInput(i).GetPlayableType() != typeof(Obf_iB))
                continue;
            ScriptPlayable<Obf_iB> inputPlayable = (ScriptPlayable
                <Obf_iB>)playable.GetInput(i);
            Obf_iB input = inputPlayable.GetBehaviour();
            if (input == null)
            {
                continue;
            }
            // Only clips whose Obf_et is 0 feed the alpha; if several qualify, the last input
            // index wins rather than summing.
            if (input.Obf_et != 0)
            {
                continue;
            }
            strength = inputWeight;
        }

        storyboard.m_Alpha = strength;
    }
}
