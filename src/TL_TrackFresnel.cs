/*
 * A light-blue Timeline track bound to a GameObject; TL_ClipFresnel clips feed a TL_MixerFresnel
 * mixer that changes the materials of RD_Renderers under that object.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackBindingType(typeof(GameObject))]
[TrackClipType(typeof(TL_ClipFresnel))]
[TrackColor(0.2f, 0.8f, 1f)]
public class TL_TrackFresnel : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        return ScriptPlayable<TL_MixerFresnel>.Create(graph, inputCount);
    }
}
