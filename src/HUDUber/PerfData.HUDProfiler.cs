/*
 * Animation play modes, and a distance config that holds a scale range and a maximum display
 * distance for 3D HUD items.
 */
using UnityEngine;

namespace HUDUber
{
    public enum AnimPlayType
    {
        Once = 0,
        Loop = 1,
    }

    public struct Hud3DDistanceConfig
    {
        public float scaleMin;
        public float scaleMax;
        public float maxDisplayDist;
    }
}
