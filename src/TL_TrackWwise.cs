/*
 * A blue Timeline track bound to a GameObject, declaring no clip type or mixer.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(0f, 0f, 1f)]
[TrackBindingType(typeof(GameObject))]
public class TL_TrackWwise : TrackAsset
{

}
