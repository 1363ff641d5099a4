/*
 * A yellow-green Timeline track for TL_ClipTimeDilation clips, using the default mixer.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(0.6f, 0.9f, 0.2f)]
[TrackClipType(typeof(TL_ClipTimeDilation))]
public class TL_TrackTimeDilation : TrackAsset{}
