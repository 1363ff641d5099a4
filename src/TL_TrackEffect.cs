/*
 * A yellow Timeline track with no binding that takes TL_ClipEffect clips; its
 * TL_MixerCameraEffect_Strength mixer sets the main virtual camera's storyboard alpha.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackClipType(typeof(TL_ClipEffect))]
[TrackColor(1, 1, 0)]
public class TL_TrackEffect : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go,
        int inputCount)
    {
        return ScriptPlayable<TL_MixerCameraEffect_Strength>.Create(graph, inputCount);
    }
}
