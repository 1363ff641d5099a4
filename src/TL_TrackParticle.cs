/*
 * A Timeline track bound to a GameObject that declares no clip type and no mixer.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackBindingType(typeof(GameObject))]
public class TL_TrackParticle : TrackAsset
{
   
}
