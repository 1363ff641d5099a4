/*
 * An orange Timeline track whose TL_ClipVideo clips feed a TL_MixerVideo mixer; the bound
 * GameObject is the object the video is displayed on.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(0.9f, 0.4f, 0.1f)]
[TrackClipType(typeof(TL_ClipVideo))]
[TrackBindingType(typeof(GameObject))]
public class TL_TrackVideo : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        return ScriptPlayable<TL_MixerVideo>.Create(graph, inputCount);
    }
}
