/*
 * A green Timeline track bound to a GameObject; it takes TL_ClipCamera clips, and its mixer is a
 * ScriptPlayable of Obf_LB with one input per clip.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackBindingType(typeof(GameObject))]
[TrackClipType(typeof(TL_ClipCamera))]
[TrackColor(0, 1, 0)]
public class TL_TrackCamera : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        return ScriptPlayable<Obf_LB>.Create(graph, inputCount);
    }
}
