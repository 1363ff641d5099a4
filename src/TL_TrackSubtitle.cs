/*
 * A plain Timeline track type with no binding, clip type, color or overrides.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using TimelineClip = UnityEngine.Timeline.TimelineClip;

public class TL_TrackSubtitle : TrackAsset
{
    
}
